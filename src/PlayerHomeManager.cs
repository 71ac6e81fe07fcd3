/*
 * Prepares the player's home each time its object is enabled. It marks the home as the current
 * scene, shows a tutorial on the first visit, switches the music, starts two ambient sounds,
 * re-checks every quest through TrackProgress and shows or hides upgrade objects according to what
 * the player owns. TrackProgress turns a quest id into a fraction from 0 to 1, using counters,
 * collections and flags on GameManagerTB, and it raises the quest board alert when a quest reaches
 * 1. Ambient audio started in OnEnable is stopped in OnDisable, so the two must stay paired.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class PlayerHomeManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so if a second instance wakes it overwrites the first.
    /// </summary>
    public static PlayerHomeManager Instance;

    /// <summary>
    /// OnEnable checks the playing clip's name against "player home", so music restarts are skipped
    /// only when the playing clip has exactly that name.
    /// </summary>
    public AudioClip PlayerHomeMusic;

    /// <summary>
    /// Played through GameAudioManager every 10 seconds by the repeating invoke started in
    /// OnEnable.
    /// </summary>
    public AudioSource homeAmb1;
    /// <summary>
    /// Played directly once per enable and stopped in OnDisable.
    /// </summary>
    public AudioSource homeAmb2;

    private void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        // Written on every enable, so whichever scene object was enabled last is the one recorded.
        GameManagerTB.Instance.currentScene = gameObject;

        // Show Tut
        if (!GameManagerTB.Instance.didVisitPlayerHome)
        {
            // The canvas is looked up by name each time, so an object named "GameCanvas" carrying
            // a TutorialManagerTB must exist when the home opens.
            GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().ShowTutorial(4024);
        }
        // Set after the tutorial call and regardless of the branch, so the tutorial shows at most
        // once per saved visit flag.
        GameManagerTB.Instance.didVisitPlayerHome = true;

        // Comparing by name means re-entering the home while its music already plays does not
        // restart the track from the start.
        if (Music.Instance.source.clip.name != "player home")
        {
            Music.Instance.source.clip = PlayerHomeMusic;
            Music.Instance.source.Play();
        }
        
        // A zero delay plays the first ambient tick immediately, then every 10 seconds; the method
        // name string must match PlayHomeAmb1 and the string cancelled in OnDisable.
        InvokeRepeating("PlayHomeAmb1", 0f, 10f);
        homeAmb2.Play();

        // Progress
        foreach (Quest quest in GameManagerTB.Instance.quests.quests)
        {
            // The returned fraction is discarded here; the call is made for its side effect of
            // lighting the quest board alert on any newly finished quest.
            TrackProgress(quest.Id);
        }

        // Render Upgrades
        foreach (GameObject upgrade in lawUpgrades)
        {
            // Every object in lawUpgrades must carry LAWStoreUpgradeHomeVersionInfo, since its id
            // is read without a null check.
            if (GameManagerTB.Instance.ownedLawUpgrades.Contains(upgrade.GetComponent<LAWStoreUpgradeHomeVersionInfo>().id))
            {
                upgrade.SetActive(true);
            }
            else
            {
                upgrade.SetActive(false);
            }
        }

        // Render DIY
        foreach (GameObject upgrade in diyUpgrades)
        {
            // Same rule for DIY objects, which must carry DIYShopUpgradeHomeVersionInfo.
            if (GameManagerTB.Instance.ownedDIYUpgrades.Contains(upgrade.GetComponent<DIYShopUpgradeHomeVersionInfo>().id))
            {
                upgrade.SetActive(true);
            }
            else
            {
                upgrade.SetActive(false);
            }
        }

        // These overrides run after the loop because the loop would otherwise re-enable the lower
        // tiers. Example: owning 1119, 1120 and 1121 hides 1119 and 1120 and leaves only 1121
        // showing.
        if (GameManagerTB.Instance.ownedDIYUpgrades.Contains(1121))
        {
            // Find returns null when no object has id 1120, so the list must contain it whenever
            // 1121 can be owned.
            diyUpgrades.Find(upgrade => upgrade.GetComponent<DIYShopUpgradeHomeVersionInfo>().id == 1120).SetActive(false);
        }

        if (GameManagerTB.Instance.ownedDIYUpgrades.Contains(1120))
        {
            // Likewise the list must contain an object with id 1119 whenever 1120 can be owned.
            diyUpgrades.Find(upgrade => upgrade.GetComponent<DIYShopUpgradeHomeVersionInfo>().id == 1119).SetActive(false);
        }
    }

    /// <summary>
    /// Tests the id against each branch in turn; an id matching no branch keeps progress at 0.
    /// Every result is capped at 1 before the alert check.
    /// </summary>
    public float TrackProgress(int id)
    {
        float progress = 0f;

        // Collection Id
        if (id == 6001)
        {
            // Quests 6001 to 6021 each map to the collection id 3000 lower, so 6001 reads
            // collection 3001. The set removes duplicate item ids from the catalogue.
            HashSet<int> collectionItemIds = GameManagerTB.Instance.beachItems.items
            .Where(item => item.CollectionId == 3001)
            .Select(item => item.ItemId)
            .ToHashSet();
            // Holding the total as a float makes the division below a float division.
            float totalItems = collectionItemIds.Count;

            // Counts entries in discoveredItems that belong to the collection. Example: 2 found
            // out of 8 gives 0.25. A repeated entry in discoveredItems counts twice, and an empty
            // collection gives 0 divided by 0, which is NaN rather than 0.
            progress = GameManagerTB.Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / totalItems;
        }
        // Buoys
        else if (id == 6002)
        {
            // Same calculation as 6001, for collection 3002.
            HashSet<int> collectionItemIds = GameManagerTB.Instance.beachItems.items
            .Where(item => item.CollectionId == 3002)
            .Select(item => item.ItemId)
            .ToHashSet();
            float totalItems = collectionItemIds.Count;

            progress = GameManagerTB.Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / totalItems;
        }
        // Medical
        else if (id == 6003)
        {
            HashSet<int> collectionItemIds = GameManagerTB.Instance.beachItems.items
            .Where(item => item.CollectionId == 3003)
            .Select(item => item.ItemId)
            .ToHashSet();
            float totalItems = collectionItemIds.Count;

            progress = GameManagerTB.Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / totalItems;
        }
        // Household
        else if (id == 6004)
        {
            HashSet<int> collectionItemIds = GameManagerTB.Instance.beachItems.items
            .Where(item => item.CollectionId == 3004)
            .Select(item => item.ItemId)
            .ToHashSet();
            float totalItems = collectionItemIds.Count;

            progress = GameManagerTB.Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / totalItems;
        }
        // Fishing
        else if (id == 6005)
        {
            // Same calculation for collection 3005; each later branch through 6021 repeats it with
            // its own collection id.
            HashSet<int> collectionItemIds = GameManagerTB.Instance.beachItems.items
            .Where(item => item.CollectionId == 3005)
            .Select(item => item.ItemId)
            .ToHashSet();
            float totalItems = collectionItemIds.Count;

            progress = GameManagerTB.Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / totalItems;
        }
        // Plumbing
        else if (id == 6006)
        {
            HashSet<int> collectionItemIds = GameManagerTB.Instance.beachItems.items
            .Where(item => item.CollectionId == 3006)
            .Select(item => item.ItemId)
            .ToHashSet();
            float totalItems = collectionItemIds.Count;

            progress = GameManagerTB.Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / totalItems;
        }
        // Petroleum
        else if (id == 6007)
        {
            HashSet<int> collectionItemIds = GameManagerTB.Instance.beachItems.items
            .Where(item => item.CollectionId == 3007)
            .Select(item => item.ItemId)
            .ToHashSet();
            float totalItems = collectionItemIds.Count;

            progress = GameManagerTB.Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / totalItems;
        }
        // Pharmaceutical
        else if (id == 6008)
        {
            HashSet<int> collectionItemIds = GameManagerTB.Instance.beachItems.items
            .Where(item => item.CollectionId == 3008)
            .Select(item => item.ItemId)
            .ToHashSet();
            float totalItems = collectionItemIds.Count;

            progress = GameManagerTB.Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / totalItems;
        }
        // Container
        else if (id == 6009)
        {
            HashSet<int> collectionItemIds = GameManagerTB.Instance.beachItems.items
            .Where(item => item.CollectionId == 3009)
            .Select(item => item.ItemId)
            .ToHashSet();
            float totalItems = collectionItemIds.Count;

            progress = GameManagerTB.Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / totalItems;
        }
        // Sporting
        else if (id == 6010)
        {
            HashSet<int> collectionItemIds = GameManagerTB.Instance.beachItems.items
            .Where(item => item.CollectionId == 3010)
            .Select(item => item.ItemId)
            .ToHashSet();
            float totalItems = collectionItemIds.Count;

            progress = GameManagerTB.Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / totalItems;
        }
        // Toy
        else if (id == 6011)
        {
            HashSet<int> collectionItemIds = GameManagerTB.Instance.beachItems.items
            .Where(item => item.CollectionId == 3011)
            .Select(item => item.ItemId)
            .ToHashSet();
            float totalItems = collectionItemIds.Count;

            progress = GameManagerTB.Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / totalItems;
        }
        // Transport
        else if (id == 6012)
        {
            HashSet<int> collectionItemIds = GameManagerTB.Instance.beachItems.items
            .Where(item => item.CollectionId == 3012)
            .Select(item => item.ItemId)
            .ToHashSet();
            float totalItems = collectionItemIds.Count;

            progress = GameManagerTB.Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / totalItems;
        }
        // Tyre
        else if (id == 6013)
        {
            HashSet<int> collectionItemIds = GameManagerTB.Instance.beachItems.items
            .Where(item => item.CollectionId == 3013)
            .Select(item => item.ItemId)
            .ToHashSet();
            float totalItems = collectionItemIds.Count;

            progress = GameManagerTB.Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / totalItems;
        }
        // Mask
        else if (id == 6014)
        {
            HashSet<int> collectionItemIds = GameManagerTB.Instance.beachItems.items
            .Where(item => item.CollectionId == 3014)
            .Select(item => item.ItemId)
            .ToHashSet();
            float totalItems = collectionItemIds.Count;

            progress = GameManagerTB.Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / totalItems;
        }
        // Sachet
        else if (id == 6015)
        {
            HashSet<int> collectionItemIds = GameManagerTB.Instance.beachItems.items
            .Where(item => item.CollectionId == 3015)
            .Select(item => item.ItemId)
            .ToHashSet();
            float totalItems = collectionItemIds.Count;

            progress = GameManagerTB.Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / totalItems;
        }
        // Syringe
        else if (id == 6016)
        {
            HashSet<int> collectionItemIds = GameManagerTB.Instance.beachItems.items
            .Where(item => item.CollectionId == 3016)
            .Select(item => item.ItemId)
            .ToHashSet();
            float totalItems = collectionItemIds.Count;

            progress = GameManagerTB.Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / totalItems;
        }
        // Tubing
        else if (id == 6017)
        {
            HashSet<int> collectionItemIds = GameManagerTB.Instance.beachItems.items
            .Where(item => item.CollectionId == 3017)
            .Select(item => item.ItemId)
            .ToHashSet();
            float totalItems = collectionItemIds.Count;

            progress = GameManagerTB.Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / totalItems;
        }
        // Electronic
        else if (id == 6018)
        {
            HashSet<int> collectionItemIds = GameManagerTB.Instance.beachItems.items
            .Where(item => item.CollectionId == 3018)
            .Select(item => item.ItemId)
            .ToHashSet();
            float totalItems = collectionItemIds.Count;

            progress = GameManagerTB.Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / totalItems;
        }
        // Bottle
        else if (id == 6019)
        {
            HashSet<int> collectionItemIds = GameManagerTB.Instance.beachItems.items
            .Where(item => item.CollectionId == 3019)
            .Select(item => item.ItemId)
            .ToHashSet();
            float totalItems = collectionItemIds.Count;

            progress = GameManagerTB.Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / totalItems;
        }
        // Plastic Sheet
        else if (id == 6020)
        {
            HashSet<int> collectionItemIds = GameManagerTB.Instance.beachItems.items
            .Where(item => item.CollectionId == 3020)
            .Select(item => item.ItemId)
            .ToHashSet();
            float totalItems = collectionItemIds.Count;

            progress = GameManagerTB.Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / totalItems;
        }
        // Bottle Cap
        else if (id == 6021)
        {
            HashSet<int> collectionItemIds = GameManagerTB.Instance.beachItems.items
            .Where(item => item.CollectionId == 3021)
            .Select(item => item.ItemId)
            .ToHashSet();
            float totalItems = collectionItemIds.Count;

            progress = GameManagerTB.Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId)) / totalItems;
        }
        
        // 50 Sand Items Cleaned
        else if (id == 6022)
        {
            // Counter quests divide a running total by a fixed target. The target is a float, so
            // 20 of 50 gives 0.4 rather than 0.
            progress = GameManagerTB.Instance.totalNumOfSandCleanedItems / 50f;
        }

        // 50 Rust Items Cleaned
        else if (id == 6023)
        {
            // Follows the same counter pattern as 6022; a total above 50, such as 75, gives 1.5
            // before the cap reduces it to 1.
            progress = GameManagerTB.Instance.totalNumOfRustCleanedItems / 50f;
        }

        // 50 Items Polished
        else if (id == 6024)
        {
            progress = GameManagerTB.Instance.totalNumOfItemsPolished / 50f;
        }

        // 50 Items Sewed
        else if (id == 6025)
        {
            progress = GameManagerTB.Instance.totalNumOfItemsSewed / 50f;
        }

        // 50 Items Fully Restored
        else if (id == 6026)
        {
            progress = GameManagerTB.Instance.totalNumOfItemsFullyRestored / 50f;
        }

        // 100 Items Fully Restored
        else if (id == 6027)
        {
            // Reads the same counter as 6026 with a larger target, so 60 restorations give 1 there
            // but 0.6 here.
            progress = GameManagerTB.Instance.totalNumOfItemsFullyRestored / 100f;
        }

        // 200 Items Collected
        else if (id == 6028)
        {
            // 200 collected items are needed here, the largest fixed target in the method.
            progress = GameManagerTB.Instance.totalNumOfItemsCollected / 200f;
        }

        // 50 Items Sold
        else if (id == 6029)
        {
            progress = GameManagerTB.Instance.totalNumOfItemsSold / 50f;
        }

        // 100 Items Sold
        else if (id == 6030)
        {
            // Shares the sold counter with 6029; 80 sales give 1 for 6029 and 0.8 here.
            progress = GameManagerTB.Instance.totalNumOfItemsSold / 100f;
        }

        // 50 Successful Haggles
        else if (id == 6031)
        {
            progress = GameManagerTB.Instance.totalNumOfSuccessfulHaggles / 50f;
        }

        // LAW Upgrade 1301
        else if (id == 6032)
        {
            // Flag quests turn ownership into 1 or 0, so they are either finished or not started.
            progress = (GameManagerTB.Instance.ownedLawUpgrades.Contains(1301) ? 1 : 0) / 1f;
        }

        // LAW Upgrade 1302
        else if (id == 6033)
        {
            progress = (GameManagerTB.Instance.ownedLawUpgrades.Contains(1302) ? 1 : 0) / 1f;
        }

        // LAW Upgrade 1303
        else if (id == 6034)
        {
            progress = (GameManagerTB.Instance.ownedLawUpgrades.Contains(1303) ? 1 : 0) / 1f;
        }
        
        // Recycle 30 Items
        else if (id == 6035)
        {
            // Quests 6035 to 6041 each read their own recycling counter against a target of 30, so
            // 15 plastic items give 0.5.
            progress = GameManagerTB.Instance.totalNumOfPlasticItemsRecycled / 30f;
        }
        else if (id == 6036)
        {
            progress = GameManagerTB.Instance.totalNumOfTextileItemsRecycled / 30f;
        }
        else if (id == 6037)
        {
            progress = GameManagerTB.Instance.totalNumOfPaperItemsRecycled / 30f;
        }
        else if (id == 6038)
        {
            progress = GameManagerTB.Instance.totalNumOfGlassItemsRecycled / 30f;
        }
        else if (id == 6039)
        {
            progress = GameManagerTB.Instance.totalNumOfMetalItemsRecycled / 30f;
        }
        else if (id == 6040)
        {
            progress = GameManagerTB.Instance.totalNumOfElectronicItemsRecycled / 30f;
        }
        else if (id == 6041)
        {
            progress = GameManagerTB.Instance.totalNumOfOrganicItemsRecycled / 30f;
        }
        else if (id == 6042)
        {
            // Rescues use a target of 10 and fair games a target of 15, so 6 rescues give 0.6.
            progress = GameManagerTB.Instance.totalNumOfAnimalsRescued / 10f;
        }
        else if (id == 6043)
        {
            progress = GameManagerTB.Instance.totalNumOfBeachFairGamesPlayed / 15f;
        }
        // Get all Electronics Upgrades
        else if (id == 6044)
        {
            // Uses a fixed target of 5, while 6053 divides by the catalogue size. Example: 5 owned
            // of 8 gives 1 here and 0.625 for 6053.
            progress = GameManagerTB.Instance.ownedElectronicsUpgrades.Count / 5f;
        }

        // DIY Upgrades
        else if (id == 6045)
        {
            // 6045 and 6046 share the owned DIY count with targets 5 and 10, so 7 owned gives 1
            // and 0.7.
            progress = GameManagerTB.Instance.ownedDIYUpgrades.Count / 5f;
        }
        else if (id == 6046)
        {
            progress = GameManagerTB.Instance.ownedDIYUpgrades.Count / 10f;
        }
        else if (id == 6047)
        {
            // The crab flag gives 0 or 1 the same way the upgrade flags do.
            progress = (GameManagerTB.Instance.didCatchDancingCrab ? 1 : 0) / 1f;
        }
        // Law Upgrade 1304
        else if (id == 6048)
        {
            progress = (GameManagerTB.Instance.ownedLawUpgrades.Contains(1304) ? 1 : 0) / 1f;
        }
        else if (id == 6049)
        {
            // The hospital uses a target of 25 donations, the recycling total across all kinds
            // 150, and the second fair quest 50 games.
            progress = GameManagerTB.Instance.totalNumOfDonationsMadeHospital / 25f;
        }
        else if (id == 6050)
        {
            progress = GameManagerTB.Instance.totalNumOfItemsRecycled / 150f;
        }
        else if (id == 6051)
        {
            progress = GameManagerTB.Instance.totalNumOfBeachFairGamesPlayed / 50f;
        }
        else if (id == 6052)
        {
            // Only the counts are compared, not which pollutants are cleaned, so the quest
            // completes when the two lists have the same length.
            progress = (GameManagerTB.Instance.pollutantsCleaned.Count == GameManagerTB.Instance.pollutants.pollutants.Count ? 1 : 0) / 1f;
        }
        else if (id == 6053)
        {
            // The target is read from the electronics store catalogue each call, so adding
            // upgrades there lowers the fraction for the same owned count.
            int numOfUpgrades = GameManagerTB.Instance.electronicsStoreUpgrades.upgrades.Count;
            // The cast to float is needed because both counts are ints; without it, 3 of 8 would
            // divide to 0.
            progress = (float) GameManagerTB.Instance.ownedElectronicsUpgrades.Count / numOfUpgrades;
        }
        else if (id == 6054)
        {
            // Heart quests finish at level 7 or above. The dictionary indexer throws if
            // npcHeartLevels has no entry for the key, so every NPC id read below must be present.
            progress = (GameManagerTB.Instance.npcHeartLevels[9005] < 7 ? 0 : 1) / 1f;
        }
        // Donate 10 times to Homeless Guy
        else if (id == 6055)
        {
            progress = GameManagerTB.Instance.totalNumOfDonationsMadeHomelessGuy / 10f;
        }
        // NPC Heart Level 9001
        else if (id == 6056)
        {
            // Same heart threshold for NPC 9001; the branches through 6061 repeat it for 9002,
            // 9003, 9004, 9006 and 9007.
            progress = (GameManagerTB.Instance.npcHeartLevels[9001] < 7 ? 0 : 1) / 1f;
        }
        // NPC Heart Level 9002
        else if (id == 6057)
        {
            progress = (GameManagerTB.Instance.npcHeartLevels[9002] < 7 ? 0 : 1) / 1f;
        }
        // NPC Heart Level 9003
        else if (id == 6058)
        {
            progress = (GameManagerTB.Instance.npcHeartLevels[9003] < 7 ? 0 : 1) / 1f;
        }
        // NPC Heart Level 9004
        else if (id == 6059)
        {
            progress = (GameManagerTB.Instance.npcHeartLevels[9004] < 7 ? 0 : 1) / 1f;
        }
        // NPC Heart Level 9006
        else if (id == 6060)
        {
            progress = (GameManagerTB.Instance.npcHeartLevels[9006] < 7 ? 0 : 1) / 1f;
        }
        // NPC Heart Level 9007
        else if (id == 6061)
        {
            progress = (GameManagerTB.Instance.npcHeartLevels[9007] < 7 ? 0 : 1) / 1f;
        }

        // Only the upper end is capped, which is what lets the equality test below match counter
        // quests that overshoot their target.
        progress = progress >= 1f ? 1f : progress;

        // The non-short-circuit & means IsDemo is called whenever progress is 1, even for quests
        // already completed. The alert appears only for a full quest that is not yet in
        // completedQuests and only outside the demo.
        if (progress == 1f && !GameManagerTB.Instance.completedQuests.Contains(id) & !DemoManager.instance.IsDemo())
        {
            // The alert is forced fully opaque as well as active.
            GameManagerTB.Instance.alertQuestBoard.GetComponent<CanvasGroup>().alpha = 1f;
            GameManagerTB.Instance.alertQuestBoard.SetActive(true);
        }

        // This is the capped fraction, which OnEnable ignores but other callers of the public
        // method may use.
        return progress;
    }

    private void PlayHomeAmb1()
    {
        // Ambient plays only while no object named "Map(Clone)" exists. The repeating invoke keeps
        // running, so the sound resumes within 10 seconds of that object going away.
        if (GameObject.Find("Map(Clone)") == null)
        {
            GameAudioManager.instance.Play(homeAmb1);
        }
    }

    private void OnDisable()
    {
        // Cancelling pairs with the InvokeRepeating in OnEnable, so leaving and re-entering the
        // home starts one fresh schedule instead of adding another.
        CancelInvoke("PlayHomeAmb1");
        homeAmb2.Stop();
    }

    /// <summary>
    /// Objects assigned in the Inspector; OnEnable shows each one only if its info component's id
    /// is in ownedLawUpgrades.
    /// </summary>
    public List<GameObject> lawUpgrades = new List<GameObject>();
    /// <summary>
    /// DIY objects, toggled by ownedDIYUpgrades. The list must also include the tiered ids 1119 and
    /// 1120 that OnEnable hides by id.
    /// </summary>
    public List<GameObject> diyUpgrades = new List<GameObject>();
}
