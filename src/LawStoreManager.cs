/*
 * Runs the law store scene on each enable: ambience, music, a tutorial on the first visit, and
 * once per in-game day a rebuilt list of entries for every upgrade not yet owned. Each entry is a
 * prefab whose first child holds a LawShopUpgradeInfo, which is given its upgrade here. Every
 * entry under content then rechecks its price and unlock state, so gold changes show up on each
 * visit.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Law Store Manager.
/// </summary>
public class LawStoreManager : MonoBehaviour
{
    /// <summary>
    /// Singleton <see cref="LawStoreManager"/>.
    /// </summary>
    public static LawStoreManager Instance;

    public Transform content;
    public List<LawOfficeUpgrade> upgradesToChooseFrom = new List<LawOfficeUpgrade>();

    public GameObject displayLastTutorialButton;

    public AudioClip LawStoreMusic;
    public AudioSource lawStoreAmbLoop;

    private void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        GameManagerTB.Instance.currentScene = gameObject;
        GameManagerTB.Instance.displayLastTutorialButton = displayLastTutorialButton;

        lawStoreAmbLoop.Play();

        // The tutorial shows only on the first visit; the flag set right after covers all later
        // visits.
        if (GameManagerTB.Instance.didVisitLawStore == false)
        {
            GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().ShowTutorial(4028);
        }
        GameManagerTB.Instance.didVisitLawStore = true;

        // Music is left as is when the current clip is named "law"; otherwise LawStoreMusic starts
        // from the beginning.
        if (Music.Instance.source.clip.name != "law")
        {
            Music.Instance.source.clip = LawStoreMusic;
            Music.Instance.source.Play();
        }

        if (GameManagerTB.Instance.lastInteractedDayLawStore != GameManagerTB.Instance.day)
        {
            if (GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().enabled && GameManagerTB.Instance.didVisitLawStore == false)
            {
                GameManagerTB.Instance.didVisitLawStore = true;
            }

            // Old entries are destroyed at the end of the frame and stay under content until then.
            foreach (Transform child in content)
            {
                Destroy(child.gameObject);
            }

            upgradesToChooseFrom.Clear();

            foreach (var upgrade in GameManagerTB.Instance.lawStoreUpgrades.upgrades)
            {
                upgradesToChooseFrom.Add(upgrade);
            }

            // Owned upgrades are dropped, so a bought upgrade disappears at the next daily
            // rebuild.
            upgradesToChooseFrom.RemoveAll(upgrade => GameManagerTB.Instance.ownedLawUpgrades.Contains(upgrade.Id));
            CheckTieredUpgrades();

            foreach (var upgrade in upgradesToChooseFrom)
            {
                GameObject upgradeInstance = Instantiate(GameManagerTB.Instance.LawStoreUpgradePrefab, content);
                // Set right after Instantiate, before the entry's Start runs and fills itself from
                // this upgrade.
                upgradeInstance.transform.GetChild(0).GetComponent<LawShopUpgradeInfo>().upgrade = upgrade;
            }
        }

        // Runs on every enable, not just on restock days.
        foreach (Transform child in content)
        {
            child.GetChild(0).GetComponent<LawShopUpgradeInfo>().CheckIfAffordable();
        }

        GameManagerTB.Instance.lastInteractedDayLawStore = GameManagerTB.Instance.day;
    }

    public void CheckTieredUpgrades()
    {
    }

    private void OnDisable()
    {
        lawStoreAmbLoop.Stop();
    }
}
