/*
 * Drives the sanding minigame's timing bar: while it runs, fillImage fills from 0 to 1 over
 * fillDuration seconds, and the player stops it to finish sanding the item in the restoration
 * slot. A green zone object sits over the bar, and its world position is mapped into the bar's 0–1
 * range to decide whether the current fill is inside it. greenMin and greenMax serve as the range
 * when either rect is missing. StartFill and StopFill are called from the manager and the stop
 * controls, and StopFill ends by calling SandingMinigameManager.StopSandingMachine. Both outcomes
 * mark the item polished, and only a stop inside the zone raises its price.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SandingMachineProgressBar : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the latest instance; other scripts reach the bar through it.
    /// </summary>
    public static SandingMachineProgressBar Instance;

    [Header("References")]
    public Image fillImage;

    [Header("Timing")]
    public float fillDuration = 8f;

    [Header("Green Zone (0–1)")]
    [Range(0f, 1f)]
    public float greenMin = 0.4f;
    [Range(0f, 1f)]
    public float greenMax = 0.55f;
    [Tooltip("Extra inset from the top and bottom of the progress bar when randomizing the green zone (fraction of bar height).")]
    [Range(0f, 0.25f)]
    public float greenZoneEdgePadding = 0.08f;

    [Header("Green Zone Events")]
    public UnityEvent onEnterGreenZone;
    public UnityEvent onExitGreenZone;
    [Tooltip("Optional: log when entering/exiting green zone.")]
    public bool debugGreenZoneTransitions;

    /// <summary>
    /// Seconds since StartFill; it keeps growing after the bar is full for as long as isRunning
    /// stays true.
    /// </summary>
    float timer;
    bool isRunning;
    public Transform greenZone;
    RectTransform fillRect;
    RectTransform greenZoneRect;
    /// <summary>
    /// Zone state from the previous check; the events fire only when it changes, not every frame.
    /// </summary>
    bool wasInGreenZone;

    void Awake()
    {
        Instance = this;
        fillRect = fillImage != null ? fillImage.rectTransform : null;
        // Owning upgrade 1221 stretches the green zone to five times its vertical scale and
        // shortens the fill to 4.5 seconds.
        if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1221))
        {
            greenZone.localScale = new Vector3(1, 5f, 1);
            fillDuration = 4.5f;
        }
        // Null if greenZone is not a RectTransform, which sends both
        // IsFinalValueInCurrentGreenZone and RandomizeGreenZoneY to their fallbacks.
        greenZoneRect = greenZone as RectTransform;
    }

    void Update()
    {
        if (!isRunning) return;

        timer += Time.deltaTime;
        // Example: with fillDuration 8, two seconds in gives 0.25, and the clamp holds the bar at
        // 1 from second 8 on.
        fillImage.fillAmount = Mathf.Clamp01(timer / fillDuration);

        bool inGreen = IsFinalValueInCurrentGreenZone(fillImage.fillAmount);
        if (inGreen != wasInGreenZone)
        {
            wasInGreenZone = inGreen;
            if (inGreen)
            {
                // When debugGreenZoneTransitions is set, the light image swaps to the lit sprite
                // on entering the zone and back to the default sprite on leaving it.
                if (debugGreenZoneTransitions)
                {
                    light.sprite = litUpLight;
                }
                onEnterGreenZone?.Invoke();
            }
            else
            {
                if (debugGreenZoneTransitions)
                {
                    light.sprite = defaultLight;
                }
                onExitGreenZone?.Invoke();
            }
        }
    }

    public Sprite defaultLight;
    public Sprite litUpLight;
    public Image light;
    public void StartFill()
    {
        timer = 0;
        fillImage.fillAmount = 0;
        // Seeds the previous state from an empty bar, so an enter event fires only when the fill
        // actually reaches the zone.
        wasInGreenZone = IsFinalValueInCurrentGreenZone(fillImage.fillAmount);
        isRunning = true;
    }

    public void StopFill()
    {
        isRunning = false;

        // The fill at the moment of stopping is the score; the outcome below runs 0.5 seconds
        // later, while the machine itself stops right away.
        var finalValue = fillImage.fillAmount;
        
        if (IsFinalValueInCurrentGreenZone(finalValue))
        {
            Debug.Log("Green zone!");
            LeanTween.delayedCall(0.5f, () => {
                GameObject.Find("SandingMachineMinigamePanel").GetComponent<CloseButton>().ClosePanel();
                GameObject.Find("RestorationSlot").transform.GetChild(0).GetComponent<BeachItemInfo>().isPolished = true;
                GameManagerTB.Instance.totalNumOfItemsPolished++;
                if(GameManagerTB.Instance.totalNumOfItemsPolished >= 50)
                {
                    SteamAchievementManager.Instance.Achieve("ach24");
                }
                // Inside the zone the item's price rises by 10 percent and is truncated: a price
                // of 55 becomes (int)60.5, which is 60.
                GameObject.Find("RestorationSlot").transform.GetChild(0).GetComponent<BeachItemInfo>().price = (int)(GameObject.Find("RestorationSlot").transform.GetChild(0).GetComponent<BeachItemInfo>().price * 1.1f);
                // The item counts as fully restored unless it is a glass repair item while the
                // glass repairing kit is unlocked, or a jewelable item while the jewellery stand
                // is unlocked.
                if (!GameObject.Find("RestorationSlot").transform.GetChild(0).GetComponent<BeachItemInfo>().isGlassRepairItem || (GameObject.Find("RestorationSlot").transform.GetChild(0).GetComponent<BeachItemInfo>().isGlassRepairItem && !HomeManager.Instance.unlockedRestorationTools.Contains(HomeManager.Instance.glassRepairingKit)))
                {
                    if (!GameObject.Find("RestorationSlot").transform.GetChild(0).GetComponent<BeachItemInfo>().isJewelableItem || (GameObject.Find("RestorationSlot").transform.GetChild(0).GetComponent<BeachItemInfo>().isJewelableItem && !HomeManager.Instance.unlockedRestorationTools.Contains(HomeManager.Instance.jewelleryStand)))
                    {
                        GameObject.Find("RestorationSlot").transform.GetChild(0).GetComponent<BeachItemInfo>().isFullyRestored = true;
                        LeanTween.delayedCall(0.25f, () => {
                            GameManagerTB.Instance.PlayFullyRestoredSparkle(GameObject.Find("RestorationSlot").transform.GetChild(0));
                        });
                        GameManagerTB.Instance.totalNumOfItemsFullyRestored++;
                        if(GameManagerTB.Instance.totalNumOfItemsFullyRestored >= 50)
                        {
                            SteamAchievementManager.Instance.Achieve("ach26");
                        }
                        if(GameManagerTB.Instance.totalNumOfItemsFullyRestored >= 100)
                        {
                            SteamAchievementManager.Instance.Achieve("ach27");
                        }
                        GameObject.Find("RestorationSlot").transform.GetChild(0).GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = "<color=white>" + GameObject.Find("RestorationSlot").transform.GetChild(0).GetComponent<BeachItemInfo>().localizedName + "</color>"
                        + "<br><color=#E1D798>" + GameManagerTB.Instance.localizedRestoredText + "</color>";
                        // Tutorial 4014 is shown only for the first fully restored item, and only
                        // while the tutorial manager is enabled.
                        if (GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().enabled && GameManagerTB.Instance.numOfItemsFullyRestored == 0)
                        {
                            GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().ShowTutorial(4014);
                        }
                        GameManagerTB.Instance.numOfItemsFullyRestored++;
                    }
                }
                // Runs for every item after its restoration flags are set, whether or not it was
                // fully restored.
                HomeManager.Instance.FilterAvailableRestorationTools();
            });
        }
        else
        {
            Debug.Log("Not green zone");
            // Outside the zone the item is still polished and may be fully restored by the same
            // rules, but its price stays unchanged and the fully-restored achievement checks are
            // not made.
            LeanTween.delayedCall(0.5f, () => {
                GameObject.Find("SandingMachineMinigamePanel").GetComponent<CloseButton>().ClosePanel();
                GameObject.Find("RestorationSlot").transform.GetChild(0).GetComponent<BeachItemInfo>().isPolished = true;
                GameManagerTB.Instance.totalNumOfItemsPolished++;
                if(GameManagerTB.Instance.totalNumOfItemsPolished >= 50)
                {
                    SteamAchievementManager.Instance.Achieve("ach24");
                }
                if (!GameObject.Find("RestorationSlot").transform.GetChild(0).GetComponent<BeachItemInfo>().isGlassRepairItem || (GameObject.Find("RestorationSlot").transform.GetChild(0).GetComponent<BeachItemInfo>().isGlassRepairItem && !HomeManager.Instance.unlockedRestorationTools.Contains(HomeManager.Instance.glassRepairingKit)))
                {
                    if (!GameObject.Find("RestorationSlot").transform.GetChild(0).GetComponent<BeachItemInfo>().isJewelableItem || (GameObject.Find("RestorationSlot").transform.GetChild(0).GetComponent<BeachItemInfo>().isJewelableItem && !HomeManager.Instance.unlockedRestorationTools.Contains(HomeManager.Instance.jewelleryStand)))
                    {
                        GameObject.Find("RestorationSlot").transform.GetChild(0).GetComponent<BeachItemInfo>().isFullyRestored = true;
                        LeanTween.delayedCall(0.25f, () => {
                            GameManagerTB.Instance.PlayFullyRestoredSparkle(GameObject.Find("RestorationSlot").transform.GetChild(0));
                        });
                        GameManagerTB.Instance.totalNumOfItemsFullyRestored++;
                        GameObject.Find("RestorationSlot").transform.GetChild(0).GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = "<color=white>" + GameObject.Find("RestorationSlot").transform.GetChild(0).GetComponent<BeachItemInfo>().localizedName + "</color>"
                        + "<br><color=#E1D798>" + GameManagerTB.Instance.localizedRestoredText + "</color>";
                        if (GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().enabled && GameManagerTB.Instance.numOfItemsFullyRestored == 0)
                        {
                            GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().ShowTutorial(4014);
                        }
                        GameManagerTB.Instance.numOfItemsFullyRestored++;
                    }
                }
                HomeManager.Instance.FilterAvailableRestorationTools();
            });
        }
        // Stops the machine's animation at once, before the delayed outcome above runs.
        SandingMinigameManager.Instance.StopSandingMachine();
    }

    public void RandomizeGreenZoneY()
    {
        if (fillRect == null || greenZoneRect == null)
        {
            return;
        }

        // Places the zone at a random height that keeps it whole inside the bar and at least
        // greenZoneEdgePadding of the bar height from each end. Example: a bar from y 0 to 400
        // with padding 0.08 gives 32, and a zone 40 high gives a half height of 20, so the centre
        // is drawn from 52 to 348. If the zone plus padding is too tall for the bar, the zone is
        // centred.
        var corners = new Vector3[4];
        fillRect.GetWorldCorners(corners);
        // Corner 0 is the bottom-left and corner 1 the top-left of the fill rect in world space.
        float barBottomY = corners[0].y;
        float barTopY = corners[1].y;
        float barHeight = barTopY - barBottomY;
        // Keep the green zone away from both edges: reduce effective drop band by top/bottom inset,
        // and require the zone's own height to stay fully inside regardless of inset size.
        float padding = barHeight * greenZoneEdgePadding;
        float zoneWorldHeight = greenZoneRect.rect.height * greenZoneRect.lossyScale.y;
        float halfZoneHeight = zoneWorldHeight * 0.5f;
        float minCenterY = barBottomY + halfZoneHeight + padding;
        float maxCenterY = barTopY - halfZoneHeight - padding;

        Vector3 pos = greenZoneRect.position;
        pos.y = minCenterY > maxCenterY
            ? (barBottomY + barTopY) * 0.5f
            : Random.Range(minCenterY, maxCenterY);
        greenZoneRect.position = pos;
    }

    /// <summary>
    /// Converts the zone's bottom and top corners into the fill rect's local space, then into
    /// fractions of its height. Example: a rect from -200 to 200 with the zone from -40 to 20 gives
    /// 0.4 to 0.55. Values are clamped to 0–1 and swapped if inverted, and a fill exactly on either
    /// edge counts as inside.
    /// </summary>
    bool IsFinalValueInCurrentGreenZone(float finalValue)
    {
        if (fillRect == null || greenZoneRect == null)
        {
            return finalValue >= greenMin && finalValue <= greenMax;
        }

        var corners = new Vector3[4];
        greenZoneRect.GetWorldCorners(corners);
        float zoneBottomY = fillRect.InverseTransformPoint(corners[0]).y;
        float zoneTopY = fillRect.InverseTransformPoint(corners[1]).y;

        float min = Mathf.InverseLerp(fillRect.rect.yMin, fillRect.rect.yMax, zoneBottomY);
        float max = Mathf.InverseLerp(fillRect.rect.yMin, fillRect.rect.yMax, zoneTopY);

        min = Mathf.Clamp01(min);
        max = Mathf.Clamp01(max);
        if (min > max)
        {
            (min, max) = (max, min);
        }

        return finalValue >= min && finalValue <= max;
    }
}
