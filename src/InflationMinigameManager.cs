/*
 * Runs the inflation minigame. Start registers it with GameManagerTB and spawns an inflatable
 * image that shows the sprite of the item being restored, and DetectIfComplete ends the game only
 * once. Completion closes the panel and marks the restoration-slot item as inflated and fully
 * restored. It also raises that item's price, rebuilds its tooltip, counts it toward the
 * restoration achievements and refilters the available restoration tools.
 */
using System.Collections.Generic;
using UnityEngine;
using NaughtyAttributes;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.UI.Extensions;
using AYellowpaper.SerializedCollections;
using DG.Tweening;

public class InflationMinigameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so InflateButton can reach the spawn point.
    /// </summary>
    public static InflationMinigameManager Instance;
    public List<Image> barLevelImages = new List<Image>();
    public GameObject inflatableObecjtPrefab;
    public Transform inflatableObjectSpawnPoint;
    /// <summary>
    /// A latch that is set on the first DetectIfComplete call and is never cleared in this class.
    /// </summary>
    bool isMinigameEnding;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        GameManagerTB.Instance.isMinigameInProgress = true;
        GameManagerTB.Instance.currentMinigame = gameObject;
        // GetComponentInChildren also searches RestorationSlot itself. When it finds a
        // BeachItemInfo, the slot's first child supplies the sprite; otherwise the item that
        // started the minigame does.
        GameObject sourceItem = GameObject.Find("RestorationSlot").transform.GetComponentInChildren<BeachItemInfo>() == null ? GameManagerTB.Instance.itemThatStartedMinigame : GameObject.Find("RestorationSlot").transform.GetChild(0).gameObject;
        // The new object becomes the spawn point's child, which InflateButton reaches through
        // GetChild(0).
        GameObject inflatableObject = Instantiate(inflatableObecjtPrefab, inflatableObjectSpawnPoint);
        inflatableObject.GetComponent<Image>().sprite = sourceItem.GetComponent<BeachItemInfo>().itemImage.sprite;
        inflatableObject.GetComponent<Image>().SetNativeSize();
    }

    public void DetectIfComplete()
    {
        if(isMinigameEnding)
        {
            return;
        }
        isMinigameEnding = true;
        
        CompleteMinigame();
    }

    private void CompleteMinigame()
    {
        // All of the completion work is delayed 0.25 s, and the sparkle below waits a further 0.25
        // s.
        LeanTween.delayedCall(0.25f, () =>
        {
            if (GetComponent<CloseButton>() != null)
            {
                GetComponent<CloseButton>().ClosePanel();
            }

            var restorationSlot = GameObject.Find("RestorationSlot");

            if (restorationSlot != null && restorationSlot.transform.childCount > 0)
            {
                var itemInSlot = restorationSlot.transform.GetChild(0);
                // Only an item sitting in RestorationSlot is updated here, not
                // GameManagerTB.itemThatStartedMinigame.
                var beachItemInfo = itemInSlot.GetComponent<BeachItemInfo>();

                if (beachItemInfo != null)
                {
                    beachItemInfo.isInflated = true;
                    beachItemInfo.isFullyRestored = true;
                    LeanTween.delayedCall(0.25f, () =>
                    {
                        GameManagerTB.Instance.PlayFullyRestoredSparkle(itemInSlot);
                    });
                    // The counter is checked after every increment against thresholds of 50 and
                    // 100 restored items.
                    GameManagerTB.Instance.totalNumOfItemsFullyRestored++;
                    if (GameManagerTB.Instance.totalNumOfItemsFullyRestored >= 50)
                    {
                        SteamAchievementManager.Instance.Achieve("ach26");
                    }
                    if (GameManagerTB.Instance.totalNumOfItemsFullyRestored >= 100)
                    {
                        SteamAchievementManager.Instance.Achieve("ach27");
                    }
                    itemInSlot.GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = "<color=white>" + beachItemInfo.localizedName + "</color>" + "<br>" + "<color=#E1D798>" + GameManagerTB.Instance.localizedRestoredText + "</color>";
                    // Adds 10 and then 10%, truncated toward zero: a price of 25 becomes 35, then
                    // 38.5, which is stored as 38.
                    beachItemInfo.price += 10;
                    beachItemInfo.price = (int)(beachItemInfo.price * 1.1f);
                }
            }

            // Runs even when the slot is missing or empty.
            HomeManager.Instance.FilterAvailableRestorationTools();
        });
    }
}
