/*
 * Runs a timing minigame in which a hammer marker slides back and forth along a bar. Each left
 * click over the panel tests whether the hammer lies inside a randomly placed green zone. Start
 * reads the bar edges, computes the hammer's travel bounds, places the zone and picks the gem to
 * award; Update then moves the hammer and sends clicks to Hit. Each hit inside the zone advances
 * the rock's Spine animation and moves the zone, until requiredHits ends the game in
 * CompleteMinigame, while any miss ends it in FailMinigame. Both endings set isMinigameEnding,
 * stop the hammer and schedule the panel to close through its CloseButton component.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class RockBreakingMinigameManager : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private RectTransform bar;

    [SerializeField] private RectTransform hammer;
    [SerializeField] private RectTransform greenZone;

    [Header("Settings")]
    [SerializeField] private float moveSpeed = 400f;
    /// <summary>
    /// Hit has animation and sound branches only for the first and second successful hit.
    /// </summary>
    [SerializeField] private int requiredHits = 2;
    [Tooltip("Extra inset from the left and right of the progress bar when randomizing the target zone (fraction of bar width).")]
    [SerializeField, Range(0f, 0.25f)] private float targetZoneEdgePadding = 0.08f;

    private int successfulHits;
    private bool isMinigameEnding;
    /// <summary>
    /// Read once in Start; all bound calculations use these values afterwards.
    /// </summary>
    private float barLeft;
    private float barRight;
    private float hammerLeftBound;
    private float hammerRightBound;

    /// <summary>
    /// +1 moves right and -1 moves left; MoveHammer flips it at each bound.
    /// </summary>
    private float direction = 1f;
    private bool isHammerMoving = true;
    private RectTransform panelRect;
    private CloseButton closeButton;
    private bool isPanelClosing;
    /// <summary>
    /// Item ids of the possible rewards. Start picks one at random, so the list must not be empty.
    /// </summary>
    public List<int> gems = new List<int>();
    public GameObject rockInPanel;

    public int gemToGrant;
    public Image gemImage;

    private void Start()
    {
        panelRect = (RectTransform)transform;
        closeButton = GetComponent<CloseButton>();

        barLeft = bar.rect.xMin;
        barRight = bar.rect.xMax;
        UpdateHammerBounds();
        RandomizeGreenZone();

        // The reward is chosen up front so its image can be placed in the panel; it fades in after
        // the second hit.
        gemToGrant = gems[Random.Range(0, gems.Count)];
        gemImage.sprite = GameManagerTB.Instance.beachItems.GetItemById(gemToGrant).Image;
        gemImage.SetNativeSize();
    }

    private void OnDestroy()
    {
        // Cancels tweens registered on this object, including the delayed close from
        // ScheduleClosePanel.
        LeanTween.cancel(gameObject);
    }

    private void Update()
    {
        if (isMinigameEnding)
            return;

        if (isHammerMoving)
        {
            MoveHammer();
        }

        // Clicks outside the panel rectangle are ignored, so they never count as a hit or a miss.
        if (Input.GetMouseButtonDown(0) && IsPointerOverPanel())
        {
            Hit();
        }
    }

    private bool IsPointerOverPanel()
    {
        if (panelRect == null || !panelRect.gameObject.activeInHierarchy)
        {
            return false;
        }

        // A screen-space overlay canvas takes a null camera for the point test; other render modes
        // use the canvas's world camera.
        Camera eventCamera = null;
        Canvas rootCanvas = panelRect.GetComponentInParent<Canvas>();
        if (rootCanvas != null && rootCanvas.renderMode != RenderMode.ScreenSpaceOverlay)
        {
            eventCamera = rootCanvas.worldCamera;
        }

        return RectTransformUtility.RectangleContainsScreenPoint(panelRect, Input.mousePosition, eventCamera);
    }

    private void MoveHammer()
    {
        Vector2 pos = hammer.anchoredPosition;

        // Movement scales with frame time: at 400 units/s and a 0.02 s frame the hammer moves 8
        // units.
        pos.x += direction * moveSpeed * Time.deltaTime;

        // An overshoot is clamped to the bound and the direction reversed, so the hammer bounces
        // between the two bounds.
        if (pos.x >= hammerRightBound)
        {
            pos.x = hammerRightBound;
            direction = -1f;
        }
        else if (pos.x <= hammerLeftBound)
        {
            pos.x = hammerLeftBound;
            direction = 1f;
        }

        hammer.anchoredPosition = pos;
    }

    public void Hit()
    {
        if (isMinigameEnding)
            return;

        if (IsHammerInsideGreenZone())
        {
            successfulHits++;

            if (successfulHits == 1)
            {
                GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("RockHit1").GetComponent<AudioSource>());

                rockInPanel.GetComponent<SkeletonGraphic>().freeze = false;
                rockInPanel.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "state1-to-true", false);
            }
            else if (successfulHits == 2)
            {
                GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("RockBreak").GetComponent<AudioSource>());

                rockInPanel.GetComponent<SkeletonGraphic>().freeze = false;
                rockInPanel.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "state1-to-true2", false);

                LeanTween.delayedCall(1f, () => {
                    LeanTween.alphaCanvas(gemImage.GetComponent<CanvasGroup>(), 1, 0.25f);
                });
            }

            Debug.Log($"Success! {successfulHits}/{requiredHits}");

            // Below the required count the zone is moved, so each hit needs a fresh aim.
            if (successfulHits >= requiredHits)
            {
                CompleteMinigame();
            }
            else
            {
                RandomizeGreenZone();
            }
        }
        else
        {
            // The wrong-hit animation depends on how many good hits came before it; either way one
            // miss ends the game.
            if (successfulHits == 0)
            {
                rockInPanel.GetComponent<SkeletonGraphic>().freeze = false;
                rockInPanel.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "state1-to-wrong", false);
            }
            else if (successfulHits == 1)
            {
                rockInPanel.GetComponent<SkeletonGraphic>().freeze = false;
                rockInPanel.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "state2-to-wrong", false);
            }

            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("RockBreak").GetComponent<AudioSource>());
            Debug.Log("Miss!");
            FailMinigame();
        }
    }

    private bool IsHammerInsideGreenZone()
    {
        float hammerPos = hammer.anchoredPosition.x;
        float greenZoneHalfWidth = GetTargetZoneHalfWidth();

        // Only the hammer's centre is tested, against the zone's scaled half-width on either side
        // of its centre. Example: a zone at x 100 with half-width 30 accepts 70 to 130 inclusive.
        float zoneLeft = greenZone.anchoredPosition.x - greenZoneHalfWidth;
        float zoneRight = greenZone.anchoredPosition.x + greenZoneHalfWidth;

        return hammerPos >= zoneLeft && hammerPos <= zoneRight;
    }

    private float GetHammerHalfWidth()
    {
        return hammer.rect.width * hammer.localScale.x * 0.5f;
    }

    private void UpdateHammerBounds()
    {
        float edgePadding = (barRight - barLeft) * targetZoneEdgePadding;
        float hammerHalf = GetHammerHalfWidth();

        // Keeps the whole scaled hammer inside the padded bar. Example: a bar from -250 to 250
        // with 40 padding and a half-width of 10 gives -200 to 200.
        hammerLeftBound = barLeft + hammerHalf + edgePadding;
        hammerRightBound = barRight - hammerHalf - edgePadding;

        // Safety: if the bar is small or edges overlap, fallback to center within valid run
        if (hammerLeftBound > hammerRightBound)
        {
            // Both bounds collapse onto the bar centre, so the hammer stays there.
            float mid = (barLeft + barRight) * 0.5f;
            hammerLeftBound = mid;
            hammerRightBound = mid;
        }

        Vector2 pos = hammer.anchoredPosition;
        // A hammer placed outside the new range is pulled back in before its first move.
        pos.x = Mathf.Clamp(pos.x, hammerLeftBound, hammerRightBound);
        hammer.anchoredPosition = pos;
    }

    private float GetTargetZoneHalfWidth()
    {
        return greenZone.rect.width * greenZone.localScale.x * 0.5f;
    }

    private void RandomizeGreenZone()
    {
        float edgePadding = (barRight - barLeft) * targetZoneEdgePadding;
        float zoneHalfWidth = GetTargetZoneHalfWidth();

        // The zone follows the same padding rule as the hammer, so it never reaches into the
        // padded edges. If it cannot fit, it is centred on the bar.
        float zoneLeftBound = barLeft + zoneHalfWidth + edgePadding;
        float zoneRightBound = barRight - zoneHalfWidth - edgePadding;

        float newX;
        if (zoneLeftBound > zoneRightBound)
        {
            newX = (barLeft + barRight) * 0.5f;
        }
        else
        {
            newX = Random.Range(zoneLeftBound, zoneRightBound);
        }

        greenZone.anchoredPosition = new Vector2(newX, greenZone.anchoredPosition.y);
    }

    private void StopHammer()
    {
        isHammerMoving = false;
    }

    private void FailMinigame()
    {
        if (isMinigameEnding)
            return;

        isMinigameEnding = true;
        StopHammer();
        // The rock in the scene is found by name, faded out over 0.5 s and destroyed; the panel
        // closes after 1 s.
        LeanTween.alphaCanvas(GameObject.Find("Rock(Clone)").GetComponent<CanvasGroup>(), 0f, 0.5f).setOnComplete(() => {
            Destroy(GameObject.Find("Rock(Clone)"));
        });
        ScheduleClosePanel(1f);
    }

    private void CompleteMinigame()
    {
        if (isMinigameEnding)
            return;

        isMinigameEnding = true;
        StopHammer();

        // The gem appears only after the rock has faded: a new item at RockSpawnPoint, at 0.3
        // scale, fading in over 0.125 s. The panel closes after 2 s.
        LeanTween.alphaCanvas(GameObject.Find("Rock(Clone)").GetComponent<CanvasGroup>(), 0f, 0.5f).setOnComplete(() => {
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("CrystalDrop").GetComponent<AudioSource>());

            GameObject instance = Instantiate(ItemSpawner.instance.itemPrefab, GameObject.Find("RockSpawnPoint").transform);
            instance.GetComponent<BeachItemInfo>().item = GameManagerTB.Instance.beachItems.GetItemById(gemToGrant);
            instance.transform.localScale = Vector3.one * 0.3f;
            instance.transform.localPosition = Vector3.zero;
            instance.GetComponent<CanvasGroup>().alpha = 0f;
            LeanTween.alphaCanvas(instance.GetComponent<CanvasGroup>(), 1f, 0.125f);
            Destroy(GameObject.Find("Rock(Clone)"));
        });

        Debug.Log("Rock Broken!");
        ScheduleClosePanel(2f);
    }

    private void ScheduleClosePanel(float delay)
    {
        // The delayed call is bound to gameObject, so the cancel in OnDestroy drops it if the
        // panel is destroyed first.
        LeanTween.delayedCall(gameObject, delay, ClosePanel);
    }

    private void ClosePanel()
    {
        // Guards against closing more than once. With no CloseButton component, the panel is not
        // closed from here.
        if (isPanelClosing)
        {
            return;
        }

        isPanelClosing = true;

        if (closeButton != null)
        {
            closeButton.ClosePanel();
        }
    }
}
