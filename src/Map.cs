/*
 * Runs each time the map is shown. It starts the map ambience, clears Bubble-tagged objects,
 * refreshes quest and pollutant state, highlights some locations based on game progress, may
 * schedule one milestone popup, and restores the saved horizontal scroll. OnDisable reverses this:
 * it hides the map info panels, stops the ambience, saves the scroll offset and shows the scene's
 * signature panel again. Popups are found and removed only by their instance names in
 * MapPopupNames. The _popupScheduled flag and a second check after the 0.5 s delay keep one popup
 * at a time.
 */
using Coffee.UIEffects;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class Map : MonoBehaviour
{
    /// <summary>
    /// Unity names a spawned copy after its prefab with "(Clone)" appended. HasAnyMapPopup and
    /// DestroyExistingMapPopups match these exact strings through GameObject.Find, which returns
    /// only active objects.
    /// </summary>
    private static readonly string[] MapPopupNames = {
        "Beach1CompletePopup(Clone)",
        "WhistleIslandCompletePopup(Clone)",
        "TropicalIslandCompletePopu(Clone)",
        "VolcanicIslandCompletePopup(Clone)",
        "TownSquareUnlockedPopup(Clone)"
    };

    /// <summary>Prevents multiple popup checks from racing and spawning duplicates.</summary>
    private bool _popupScheduled;

    /// <summary>
    /// Destroys the GameObject of every Map component, inactive ones included. Destroy is deferred
    /// to the end of the frame, so the objects can still be found later in the same frame.
    /// </summary>
    public static void DestroyExistingInstances()
    {
        var maps = FindObjectsByType<Map>(FindObjectsInactive.Include, FindObjectsSortMode.None);
        foreach (var map in maps)
        {
            // Unity's overloaded null check also skips components whose objects are already
            // destroyed.
            if (map != null)
                Destroy(map.gameObject);
        }
    }

    /// <summary>
    /// Runs on every enable, not only the first, so each step here repeats whenever the map is
    /// reopened.
    /// </summary>
    private void OnEnable()
    {
        GameManagerTB.Instance.mapAmb1.Play();
        GameManagerTB.Instance.mapAmb2.Play();

        // Removes every active object tagged Bubble in the scene, not only children of the map.
        foreach (GameObject bubble in GameObject.FindGameObjectsWithTag("Bubble"))
        {
            Destroy(bubble);
        }

        // Asks the game manager to re-track each quest by its Id, in list order.
        for (var i = 0; i < GameManagerTB.Instance.quests.quests.Count; i++)
        {
            GameManagerTB.Instance.TrackProgress(GameManagerTB.Instance.quests.quests[i].Id);
        }

        // Each pollutant of the current beach re-checks its threshold first. In demo mode it is
        // then deactivated.
        foreach (var pollutant in GameManagerTB.Instance.currentBeachParent.GetComponent<BeachManager>().pollutants)
        {
            pollutant.GetComponent<PollutantInfo>().CheckIfThresholdReached();
            if (DemoManager.instance.IsDemo())
            {
                pollutant.SetActive(false);
            }
        }

        // Enabling UIEffect together with UIEffectTweener highlights a location node. This method
        // only turns them on; for SeaShellMinigame, MergeMinigameManager turns them off on its
        // first visit. Example: on day 3 with the store not yet visited, the Electronics Store is
        // highlighted.
        if (GameManagerTB.Instance.day >= 3 && !GameManagerTB.Instance.didVisitElectronicsStore)
        {
            transform.Find("ScrollableParent").Find("Electronics Store").GetComponent<UIEffect>().enabled = true;
            transform.Find("ScrollableParent").Find("Electronics Store").GetComponent<UIEffectTweener>().enabled = true;
        }

        // The Hotel is highlighted once law upgrade 1304 is owned and didDemolishHotel is still
        // false.
        if ((GameManagerTB.Instance.ownedLawUpgrades.Contains(1304)) &&
            !GameManagerTB.Instance.didDemolishHotel)
        {
            transform.Find("ScrollableParent").Find("Hotel").GetComponent<UIEffect>().enabled = true;
            transform.Find("ScrollableParent").Find("Hotel").GetComponent<UIEffectTweener>().enabled = true;
        }

        if (GameManagerTB.Instance.day >= 3 && !GameManagerTB.Instance.didVisitSeaShellMinigame)
        {
            transform.Find("ScrollableParent").Find("SeaShellMinigame").GetComponent<UIEffect>().enabled = true;
            transform.Find("ScrollableParent").Find("SeaShellMinigame").GetComponent<UIEffectTweener>().enabled = true;
        }

        // Runs between the highlight checks. It schedules at most one popup per call.
        TryShowMapPopup();

        // The LAW Store is highlighted only when all four IDs 2001–2004 are in pollutantsCleaned,
        // it has not been visited and this is not the demo. This is the same ID set that triggers
        // the first popup in TryShowMapPopup.
        if (GameManagerTB.Instance.pollutantsCleaned.Contains(2001) && GameManagerTB.Instance.pollutantsCleaned.Contains(2002) && GameManagerTB.Instance.pollutantsCleaned.Contains(2003) && GameManagerTB.Instance.pollutantsCleaned.Contains(2004) && !GameManagerTB.Instance.didVisitLawStore && !DemoManager.instance.IsDemo())
        {
            transform.Find("ScrollableParent").Find("LAW Store").GetComponent<UIEffect>().enabled = true;
            transform.Find("ScrollableParent").Find("LAW Store").GetComponent<UIEffectTweener>().enabled = true;
        }

        // The Hospital uses the next set, IDs 2005–2008, under the same visited and demo
        // conditions.
        if (GameManagerTB.Instance.pollutantsCleaned.Contains(2005) && GameManagerTB.Instance.pollutantsCleaned.Contains(2006) && GameManagerTB.Instance.pollutantsCleaned.Contains(2007) && GameManagerTB.Instance.pollutantsCleaned.Contains(2008) && !GameManagerTB.Instance.didVisitHospital && !DemoManager.instance.IsDemo())
        {
            transform.Find("ScrollableParent").Find("Hospital").GetComponent<UIEffect>().enabled = true;
            transform.Find("ScrollableParent").Find("Hospital").GetComponent<UIEffectTweener>().enabled = true;
        }

        // Restores the x offset that OnDisable saved in mapOffset. Y and z are reset to 0.
        var scrollableParent = transform.Find("ScrollableParent");
        if (scrollableParent != null)
            scrollableParent.localPosition = new Vector3(GameManagerTB.Instance.mapOffset, 0, 0);

        // Scene names starting with LAW or PlayerHome hide their signature panel while the map is
        // open. OnDisable shows it again.
        if (GameManagerTB.Instance.currentScene.name.StartsWith("LAW"))
        {
            GameManagerTB.Instance.signatureInfoLaw.SetActive(false);
        }
        if (GameManagerTB.Instance.currentScene.name.StartsWith("PlayerHome"))
        {
            GameManagerTB.Instance.signatureInfoHome.SetActive(false);
        }
    }
    

    /// <summary>
    /// Picks the first milestone in a fixed order whose popup has not been shown. Example: if IDs
    /// 2001–2008 are all cleaned and neither popup was shown, the first popup comes now and the
    /// second on a later enable. Returns early in demo mode, when a popup is present, or while one
    /// is pending.
    /// </summary>
    private void TryShowMapPopup()
    {
        if (DemoManager.instance.IsDemo() || HasAnyMapPopup() || _popupScheduled)
            return;

        var gm = GameManagerTB.Instance;
        GameObject prefab = null;
        // markShown is deferred so the shown flag is set only when the popup is actually
        // instantiated. If the delayed re-check bails out, the flag stays false and the popup can
        // be offered again.
        System.Action markShown = null;

        if (!gm.didShowBeach1CompletePopup &&
            gm.pollutantsCleaned.Contains(2001) && gm.pollutantsCleaned.Contains(2002) &&
            gm.pollutantsCleaned.Contains(2003) && gm.pollutantsCleaned.Contains(2004))
        {
            prefab = gm.beach1CompletePopupPrefab;
            markShown = () => gm.didShowBeach1CompletePopup = true;
        }
        else if (!gm.didShowWhistleCompletePopup &&
                 gm.pollutantsCleaned.Contains(2005) && gm.pollutantsCleaned.Contains(2006) &&
                 gm.pollutantsCleaned.Contains(2007) && gm.pollutantsCleaned.Contains(2008))
        {
            prefab = gm.whistleCompletePopupPrefab;
            markShown = () => gm.didShowWhistleCompletePopup = true;
        }
        else if (!gm.didShowTropicalCompletePopup &&
                 gm.pollutantsCleaned.Contains(2009) && gm.pollutantsCleaned.Contains(2010) &&
                 gm.pollutantsCleaned.Contains(2011) && gm.pollutantsCleaned.Contains(2012))
        {
            prefab = gm.tropicalCompletePopupPrefab;
            markShown = () => gm.didShowTropicalCompletePopup = true;
        }
        else if (!gm.didShowVolcanoCompletePopup &&
                 gm.pollutantsCleaned.Contains(2013) && gm.pollutantsCleaned.Contains(2014) &&
                 gm.pollutantsCleaned.Contains(2015) && gm.pollutantsCleaned.Contains(2016))
        {
            prefab = gm.volcanoCompletePopupPrefab;
            markShown = () => gm.didShowVolcanoCompletePopup = true;
        }
        else if (!gm.didShowTownSquareUnlockedPopup && gm.day >= 10)
        {
            prefab = gm.townSquareUnlockedPopupPrefab;
            markShown = () => gm.didShowTownSquareUnlockedPopup = true;
        }

        if (prefab == null)
            return;

        DestroyExistingMapPopups();
        // Set before the delayed call, so another enable within the 0.5 s gap returns early
        // instead of scheduling a second popup.
        _popupScheduled = true;

        // The callback is owned by LeanTween and fires even if this component has since been
        // destroyed, hence the `this == null` check inside.
        LeanTween.delayedCall(0.5f, () =>
        {
            // Cleared before the re-check, so an abandoned attempt still allows a later retry.
            _popupScheduled = false;
            // Re-check after delay in case another popup was instantiated or the map closed during the gap
            if (HasAnyMapPopup() || this == null)
                return;

            markShown();
            // Parents the popup to the object named "Map(Clone)", found by name rather than
            // through this transform.
            var instance = Instantiate(prefab, GameObject.Find("Map(Clone)").transform);
            var canvasGroup = instance.GetComponent<CanvasGroup>();
            // Fades the popup's CanvasGroup alpha to 1 over 0.5 s.
            LeanTween.alphaCanvas(canvasGroup, 1f, 0.5f);
        });
    }

    /// <summary>Returns true if any map popup (active or lingering) exists in the scene.</summary>
    private static bool HasAnyMapPopup()
    {
        // Stops at the first name found.
        foreach (var popupName in MapPopupNames)
        {
            if (GameObject.Find(popupName) != null)
                return true;
        }
        return false;
    }

    /// <summary>
    /// GameObject.Find returns one object per name, so at most one active copy of each popup is
    /// destroyed per call.
    /// </summary>
    private static void DestroyExistingMapPopups()
    {
        foreach (var popupName in MapPopupNames)
        {
            var existing = GameObject.Find(popupName);
            if (existing != null)
                Destroy(existing);
        }
    }

    /// <summary>
    /// Runs whenever the map is disabled or destroyed, and undoes what OnEnable set up.
    /// </summary>
    private void OnDisable()
    {
        GameManagerTB.Instance.dayInfoMap.SetActive(false);
        GameManagerTB.Instance.goldInfoMap.SetActive(false);
        GameManagerTB.Instance.ticketInfoMap.SetActive(false);

        GameManagerTB.Instance.mapAmb1.Stop();
        GameManagerTB.Instance.mapAmb2.Stop();

        // Saves the x offset for the next OnEnable to restore.
        GameManagerTB.Instance.mapOffset = transform.Find("ScrollableParent").localPosition.x;
        
        if (GameManagerTB.Instance.currentScene.name.StartsWith("LAW"))
        {
            GameManagerTB.Instance.signatureInfoLaw.SetActive(true);
        }
        if (GameManagerTB.Instance.currentScene.name.StartsWith("PlayerHome"))
        {
            GameManagerTB.Instance.signatureInfoHome.SetActive(true);
        }
    }
}
