/*
 * Runs a stitching minigame in which highlight circles appear one at a time on alternating left
 * and right points, and the player clicks each one before it shrinks away. Start marks the
 * minigame active in GameManagerTB, places a display copy of the item being restored, picks 3 to 6
 * highlights and spawns the first. Each highlight ends in a correct click, a wrong click or a
 * timeout, and every path marks a point as used, fades the circle and calls SpawnNextHighlight
 * again. Clicked points are joined by an animated, sagging thread line. When all highlights are
 * spent, or no unused point remains, the panel closes; only the first case also updates the
 * restored item.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SewingMinigameManager : MonoBehaviour
{
    private const float PanelFadeDuration = 0.25f;
    /// <summary>
    /// Set in Awake; SewingSpot reaches this manager through it.
    /// </summary>
    public static SewingMinigameManager Instance;

    public GameObject itemPrefab;
    public Transform itemSpawnPoint;

    [Header("Highlight")]
    public GameObject highlightCirclePrefab;
    /// <summary>
    /// The circle now shown, parented to its point; null between one circle's fade and the next
    /// spawn.
    /// </summary>
    private GameObject currentHighlight;

    [Header("Thread")]
    [SerializeField] private LineRenderer lineRendererPrefab;
    [SerializeField] private Transform threadParent;
    /// <summary>
    /// Created from the prefab on the first stitch and reused for the rest of the game.
    /// </summary>
    private LineRenderer thread;

    [Header("Points")]
    public List<GameObject> leftPoints = new List<GameObject>();
    public List<GameObject> rightPoints = new List<GameObject>();

    [Header("Timing")]
    public float pointInteractTimeLimit = 3f;
    [SerializeField] private float minScaleMultiplier = 0.44f;

    /// <summary>
    /// World positions of every clicked point in click order; the newest thread segment runs from
    /// the second-to-last entry to the last.
    /// </summary>
    private readonly List<Vector3> stitchPoints = new List<Vector3>();

    [Header("Stats")]
    [SerializeField] private int correctClickCount;
    public int CorrectClickCount => correctClickCount;

    public int maxSpawns = 4;
    private int spawnCount;
    private bool isLeftTurn = true;
    /// <summary>
    /// Points that were clicked or that timed out; GetAvailablePoints leaves them out of later
    /// picks.
    /// </summary>
    private readonly HashSet<GameObject> interactedPoints = new HashSet<GameObject>();
    /// <summary>
    /// Non-null only while the current circle is still shrinking; both click paths and the timeout
    /// clear it before the fade starts.
    /// </summary>
    private Coroutine highlightTimerCoroutine;
    /// <summary>
    /// Once set, spawning, click handling and the timeout coroutine all stop acting.
    /// </summary>
    private bool isMinigameEnding;

    public Color correctPointColor;
    public Color wrongPointColor;

    void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        //Reset counters/UI
        correctClickCount = 0;

        // Both the normal and holding cursor images show the needle sprite during this minigame.
        GameObject.Find("Pointers").transform.Find("Normal").GetComponent<Image>().sprite = GameManagerTB.Instance.needleCursor;
        GameObject.Find("Pointers").transform.Find("Holding").GetComponent<Image>().sprite = GameManagerTB.Instance.needleCursor;

        GameManagerTB.Instance.isMinigameInProgress = true;
        GameManagerTB.Instance.currentMinigame = gameObject;

        //Spawn item
        GameObject spawnedItem;
        spawnedItem = Instantiate(itemPrefab, itemSpawnPoint);
        spawnedItem.transform.localScale = Vector3.one * 0.9f;

        // Item data comes from the object already in RestorationSlot when one with BeachItemInfo
        // is there, otherwise from the item that started the minigame.
        BeachItem newItem = (GameObject.Find("RestorationSlot").transform.GetComponentInChildren<BeachItemInfo>() == null ? 
            GameManagerTB.Instance.itemThatStartedMinigame : GameObject.Find("RestorationSlot").transform.GetChild(0).gameObject).GetComponent<BeachItemInfo>().item;

        spawnedItem.GetComponent<BeachItemInfo>().item = newItem;
        // The display copy is shown without its sand layer and cannot be dragged.
        spawnedItem.transform.Find("SandLayer").gameObject.SetActive(false);

        spawnedItem.GetComponent<BeachItemInfo>().isDraggable = false;

        //Start the sequence
        maxSpawns = UnityEngine.Random.Range(3, 7);

        SpawnNextHighlight();
    }

    private void SpawnNextHighlight()
    {
        if (isMinigameEnding)
        {
            return;
        }

        if (spawnCount >= maxSpawns)
        {
            Debug.Log($"Sewing sequence complete! Correct clicks: {correctClickCount}");
            // Set at once so nothing else spawns or scores, while the closing and item updates
            // below wait one panel fade duration.
            isMinigameEnding = true;

            LeanTween.delayedCall(PanelFadeDuration, () =>
            {
                ClosePanelWithThreadFade();

                ////////// RESTORATION/FINAL STEP

                GameObject.Find("RestorationSlot").transform.GetChild(0).GetComponent<BeachItemInfo>().isSewed = true;

                GameManagerTB.Instance.totalNumOfItemsSewed++;
                if (GameManagerTB.Instance.totalNumOfItemsSewed >= 50)
                {
                    SteamAchievementManager.Instance.Achieve("ach25");
                }

                // Each correct click adds 5 to the item's price, so 4 correct clicks add 20.
                if (correctClickCount > 0)
                {
                    GameObject.Find("RestorationSlot").transform.GetChild(0).GetComponent<BeachItemInfo>().price += correctClickCount * 5;
                }

                GameObject.Find("RestorationSlot").transform.GetChild(0).GetComponent<BeachItemInfo>().isFullyRestored = true;

                // The sparkle plays one further fade duration later, after the panel has started
                // closing.
                LeanTween.delayedCall(PanelFadeDuration, () =>
                {
                    GameManagerTB.Instance.PlayFullyRestoredSparkle(GameObject.Find("RestorationSlot").transform.GetChild(0));

                });

                GameManagerTB.Instance.totalNumOfItemsFullyRestored++;
                if (GameManagerTB.Instance.totalNumOfItemsFullyRestored >= 50)
                {
                    SteamAchievementManager.Instance.Achieve("ach26");
                }
                if (GameManagerTB.Instance.totalNumOfItemsFullyRestored >= 100)
                {
                    SteamAchievementManager.Instance.Achieve("ach27");
                }

                // The tooltip shows the item's localized name in white above the localized
                // restored label.
                GameObject.Find("RestorationSlot").transform.GetChild(0).GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage =
                   "<color=white>" + GameObject.Find("RestorationSlot").transform.GetChild(0).GetComponent<BeachItemInfo>().localizedName + "</color>" + "<br>"
                    + "<color=#E1D798>" + GameManagerTB.Instance.localizedRestoredText + "</color>";


                HomeManager.Instance.FilterAvailableRestorationTools(); //Update restoration tools shown in RestorationToolsPanel
                ////////// RESTORATION/FINAL STEP

            });

            return;
        }

        // Choose a side for this spawn
        List<GameObject> sourcePoints = isLeftTurn ? leftPoints : rightPoints;

        // Filter unused points on the chosen side
        List<GameObject> pointsToUse = GetAvailablePoints(sourcePoints);

        // If the chosen side is empty, switch turn and try the other side
        if (pointsToUse.Count == 0)
        {
            // If the chosen side has no unused points, the other side is tried once, and the turn
            // stays switched.
            isLeftTurn = !isLeftTurn;
            sourcePoints = isLeftTurn ? leftPoints : rightPoints;
            pointsToUse = GetAvailablePoints(sourcePoints);
        }

        // If no available points left anywhere, end
        if (pointsToUse.Count == 0)
        {
            // This branch closes the panel directly and skips the delayed block that flags and
            // prices the item.
            Debug.Log("No available sewing spots left.");
            isMinigameEnding = true;
            ClosePanelWithThreadFade();
            return;
        }

        int randomIndex = UnityEngine.Random.Range(0, pointsToUse.Count);
        GameObject randomPoint = pointsToUse[randomIndex];

        // Parenting the circle to its point lets OnPointInteracted find the target by comparing
        // the clicked point with the circle's parent.
        currentHighlight = Instantiate(highlightCirclePrefab, randomPoint.transform.position, Quaternion.identity, randomPoint.transform);
        highlightTimerCoroutine = StartCoroutine(ScaleDownAndTimeout(currentHighlight));

        spawnCount++;

        // Alternate turn after choosing a point
        isLeftTurn = !isLeftTurn;
    }

    public void OnPointInteracted(GameObject point)
    {
        // The stitch sound plays on every click, including clicks that the guards below ignore.
        GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("Stitch").GetComponent<AudioSource>());

        // During the fade after a click or a timeout the highlight's timer is already stopped,
        // so further clicks count for nothing.
        if (currentHighlight == null || highlightTimerCoroutine == null) return;

        // Click must match the active highlighted point's parent.
        if (point.transform != currentHighlight.transform.parent)
        {
            OnWrongPointInteracted(point);
            return;
        }

        OnCorrectPointInteracted(point);
    }

    public void OnCorrectPointInteracted(GameObject point)
    {
        // These handlers are public, so each repeats the guard against a missing circle or an
        // ending game.
        if (currentHighlight == null || isMinigameEnding) return;

        // Stopping the shrink first keeps the timeout from firing while the circle fades.
        StopHighlightTimer();

        interactedPoints.Add(point);
        correctClickCount++;

        AddStitchPoint(point.transform.position);

        Image pointImage = point.GetComponent<Image>();
        if (pointImage != null)
        {
            pointImage.color = correctPointColor;
        }

        StartCoroutine(FadeAndSpawnNext());
    }

    public void OnWrongPointInteracted(GameObject point)
    {
        if (currentHighlight == null || isMinigameEnding) return;

        StopHighlightTimer();

        // The clicked point, not the highlighted one, is marked used and still gets a stitch, so a
        // wrong click adds to the thread but not to the score.
        interactedPoints.Add(point);

        AddStitchPoint(point.transform.position);

        Image pointImage = point.GetComponent<Image>();
        if (pointImage != null)
        {
            pointImage.color = wrongPointColor;
        }

        StartCoroutine(FadeAndSpawnNext());
    }

    private void OnPointTimedOut(GameObject point)
    {
        if (currentHighlight == null || isMinigameEnding) return;

        // The timer coroutine itself calls this, so its handle is only cleared, not stopped; a
        // timed-out point gets no stitch.
        highlightTimerCoroutine = null;

        interactedPoints.Add(point);

        Image pointImage = point.GetComponent<Image>();
        if (pointImage != null)
        {
            pointImage.color = wrongPointColor;
        }

        StartCoroutine(FadeAndSpawnNext());
    }

    private IEnumerator ScaleDownAndTimeout(GameObject highlight)
    {
        float elapsed = 0f;
        Vector3 startScale = highlight.transform.localScale;
        // Clamp01 keeps the end scale no larger than the start; with 0.44 a circle ends at 44% of
        // its size after pointInteractTimeLimit seconds.
        Vector3 endScale = startScale * Mathf.Clamp01(minScaleMultiplier);

        while (elapsed < pointInteractTimeLimit)
        {
            // Stops quietly when its circle is destroyed or replaced, or the game is ending, so a
            // stale coroutine never times out a newer circle.
            if (highlight == null || highlight != currentHighlight || isMinigameEnding)
            {
                yield break;
            }

            elapsed += Time.deltaTime;

            float t = Mathf.Clamp01(elapsed / pointInteractTimeLimit);
            highlight.transform.localScale = Vector3.Lerp(startScale, endScale, t);

            yield return null;
        }

        if (highlight != null && highlight == currentHighlight && !isMinigameEnding)
        {
            OnPointTimedOut(highlight.transform.parent.gameObject);
        }
    }

    private IEnumerator FadeAndSpawnNext()
    {
        // Fades the current circle from alpha 1 to 0 over 0.3 s, adding a CanvasGroup if it has
        // none, then destroys it and spawns the next; currentHighlight must still be set when this
        // starts.
        CanvasGroup cg = currentHighlight.GetComponent<CanvasGroup>();
        if (cg == null) cg = currentHighlight.AddComponent<CanvasGroup>();

        float duration = 0.3f;
        float time = 0f;

        while (time < duration)
        {
            time += Time.deltaTime;
            cg.alpha = 1 - (time / duration);
            yield return null;
        }

        Destroy(currentHighlight);
        currentHighlight = null;
        SpawnNextHighlight();
    }

    private void StopHighlightTimer()
    {
        if (highlightTimerCoroutine == null)
        {
            return;
        }

        StopCoroutine(highlightTimerCoroutine);
        highlightTimerCoroutine = null;
    }

    private List<GameObject> GetAvailablePoints(List<GameObject> sourcePoints)
    {
        List<GameObject> availablePoints = new List<GameObject>();

        for (int i = 0; i < sourcePoints.Count; i++)
        {
            GameObject point = sourcePoints[i];
            // Destroyed points compare equal to null under Unity's equality operator and are
            // skipped.
            if (point == null) continue;
            if (interactedPoints.Contains(point)) continue;

            availablePoints.Add(point);
        }

        return availablePoints;
    }

    private void AddStitchPoint(Vector3 newPoint)
    {
        EnsureThreadInitialized();

        if (thread == null)
        {
            return;
        }

        stitchPoints.Add(newPoint);

        // The first stitch only anchors the line; segments start with the second.
        if (stitchPoints.Count == 1)
        {
            thread.positionCount = 1;
            thread.SetPosition(0, newPoint);
            return;
        }

        Vector3 from = stitchPoints[stitchPoints.Count - 2];
        Vector3 to = newPoint;

        // Animate just the new segment, leaving previous segments intact
        StartCoroutine(AnimateSegment(from, to));
    }

    private void EnsureThreadInitialized()
    {
        // Without a prefab no thread is made, and AddStitchPoint then records nothing.
        if (thread != null || lineRendererPrefab == null)
        {
            return;
        }

        Transform parentTransform = threadParent != null ? threadParent : transform;

        thread = Instantiate(lineRendererPrefab, parentTransform);
        thread.positionCount = 0;
    }

    private IEnumerator AnimateSegment(Vector3 start, Vector3 end)
    {
        int segments = 12;
        float sagAmount = 0.15f;
        float duration = 0.15f;

        // Add new vertices for this segment only
        int baseIndex = thread.positionCount;
        // Each segment appends 12 vertices after the existing ones, so after three stitches the
        // line has 1 + 12 + 12 = 25 points.
        thread.positionCount += segments;

        // Initialize all new vertices along the segment (straight) to avoid a line to the origin
        for (int i = 0; i < segments; i++)
        {
            thread.SetPosition(baseIndex + i, start);
        }

        float time = 0f;
        while (time < duration)
        {
            time += Time.deltaTime;

            // Reveals vertices over time: halfway through the 0.15 s, progress is 6, so the first
            // six vertices take their curved positions while the rest wait at start.
            int progress = Mathf.FloorToInt(Mathf.Clamp01(time / duration) * segments);

            for (int i = 0; i < progress; i++)
            {
                // t runs from 0 to 1 across the 12 vertices (i / 11), so the last vertex lands on
                // end; the sag peaks near the middle at about 0.15 units below the straight line.
                float t = i / (float)(segments - 1);
                Vector3 pos = Vector3.Lerp(start, end, t);

                // Apply parabolic sag for the segment
                float sag = Mathf.Sin(t * Mathf.PI) * sagAmount;
                pos.y -= sag;

                thread.SetPosition(baseIndex + i, pos);
            }

            yield return null;
        }
    }

    private void ClosePanelWithThreadFade()
    {
        if (thread != null)
        {
            StartCoroutine(FadeThreadLineRendererAlpha(thread, PanelFadeDuration));
        }

        // The panel closes through a CloseButton on this object when one is present.
        var closeButton = GetComponent<CloseButton>();
        if (closeButton != null)
        {
            closeButton.ClosePanel();
        }
    }

    private IEnumerator FadeThreadLineRendererAlpha(LineRenderer targetLineRenderer, float duration)
    {
        if (targetLineRenderer == null)
        {
            yield break;
        }

        // The original alpha keys are kept so each frame scales from them rather than compounding;
        // at half the duration every key has half its alpha.
        Gradient sourceGradient = targetLineRenderer.colorGradient;
        GradientColorKey[] colorKeys = sourceGradient.colorKeys;
        GradientAlphaKey[] originalAlphaKeys = sourceGradient.alphaKeys;

        float elapsed = 0f;
        while (elapsed < duration)
        {
            if (targetLineRenderer == null)
            {
                yield break;
            }

            elapsed += Time.deltaTime;
            float normalized = Mathf.Clamp01(elapsed / duration);
            float remainingAlphaScale = 1f - normalized;

            GradientAlphaKey[] fadingAlphaKeys = new GradientAlphaKey[originalAlphaKeys.Length];
            for (int i = 0; i < originalAlphaKeys.Length; i++)
            {
                fadingAlphaKeys[i] = new GradientAlphaKey(
                    originalAlphaKeys[i].alpha * remainingAlphaScale,
                    originalAlphaKeys[i].time);
            }

            Gradient fadingGradient = new Gradient();
            fadingGradient.SetKeys(colorKeys, fadingAlphaKeys);
            targetLineRenderer.colorGradient = fadingGradient;

            yield return null;
        }

        if (targetLineRenderer == null)
        {
            yield break;
        }

        // Key times and colours are kept, so only the transparency changes.
        GradientAlphaKey[] zeroAlphaKeys = new GradientAlphaKey[originalAlphaKeys.Length];
        for (int i = 0; i < originalAlphaKeys.Length; i++)
        {
            zeroAlphaKeys[i] = new GradientAlphaKey(0f, originalAlphaKeys[i].time);
        }

        Gradient zeroGradient = new Gradient();
        zeroGradient.SetKeys(colorKeys, zeroAlphaKeys);
        targetLineRenderer.colorGradient = zeroGradient;
    }
}
