using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Owns the daily list of offered upgrades and the shop entries built from it. The list is rebuilt
/// only on the first visit of a new day.
/// </summary>
public class DIYStoreManager : MonoBehaviour
{
    private const int MaxDailyUpgrades = 8;

    public static DIYStoreManager Instance;

    public GameObject storeLadyMessageInfoPrefab;
    public Transform content;                    // Parent object with GridLayoutGroup
    public GameObject displayLastTutorialButton;
    public List<DIYStoreUpgrade> upgradesToChooseFrom = new List<DIYStoreUpgrade>();

    public AudioClip DIYStoreMusic;
    public AudioSource diyAmbLoop;
    // The grid's own alignment, read before a single offer first changes it.
    private TextAnchor? contentAlignment;

    private void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        GameManagerTB.Instance.currentScene = gameObject;
        GameManagerTB.Instance.displayLastTutorialButton = displayLastTutorialButton;
        diyAmbLoop.Play();

        // The music is swapped only when the named clip isn't already loaded, so returning to the
        // store doesn't restart it.
        if(Music.Instance.source.clip.name != "Recycle DIY (Radio) 2")
        {
            Music.Instance.source.clip = DIYStoreMusic;
            Music.Instance.source.Play();
        }
        // Only rebuild the list if it’s a new day
        if (GameManagerTB.Instance.lastInteractedDayDIYStore != GameManagerTB.Instance.day)
        {
            // didVisitDIYStore is set before the delayed call, so the tutorial is queued only on
            // the first new-day visit while the tutorial manager is enabled.
            if (GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().enabled && GameManagerTB.Instance.didVisitDIYStore == false)
            {
                GameManagerTB.Instance.didVisitDIYStore = true;
                LeanTween.delayedCall(0.25f, () =>
                {
                    GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().ShowTutorial(TutorialManagerTB.NativeScreenshotType.DIYShop);
                });
            }
            // Clear old UI entries
            foreach (Transform child in content)
            {
                Destroy(child.gameObject);
            }

            // Reset the list
            upgradesToChooseFrom.Clear();

            // Add all upgrades
            foreach (var upgrade in GameManagerTB.Instance.DIYStoreUpgrades.upgrades)
            {
                upgradesToChooseFrom.Add(upgrade);
            }

            // Remove upgrades the player already owns
            upgradesToChooseFrom.RemoveAll(upgrade => GameManagerTB.Instance.ownedDIYUpgrades.Contains(upgrade.Id));

            // Remove tiered upgrades (client folks, ocean vision)
            CheckTieredUpgrades();

            // Limit to a daily maximum (randomized)
            if (upgradesToChooseFrom.Count > MaxDailyUpgrades)
            {
                // OrderBy draws Random.value once per element, so this is a shuffle. With 12
                // candidates, 8 random ones are kept and the other 4 are not offered today.
                upgradesToChooseFrom = upgradesToChooseFrom
                    .OrderBy(_ => Random.value) // Randomize the list
                    .Take(MaxDailyUpgrades)    // Limit to 8
                    .ToList();
            }
            if (contentAlignment == null)
                contentAlignment = content.GetComponent<GridLayoutGroup>().childAlignment;
            if(upgradesToChooseFrom.Count == 1)
            {
                // A single offer is anchored to the lower left of the grid; other days get the
                // grid's own alignment back.
                content.GetComponent<GridLayoutGroup>().childAlignment = TextAnchor.LowerLeft;
            }
            else
            {
                content.GetComponent<GridLayoutGroup>().childAlignment = contentAlignment.Value;
            }
            // Now instantiate shop prefabs for upgradesToChooseFrom
            foreach (var upgrade in upgradesToChooseFrom)
            {
                GameObject shopItem = Instantiate(GameManagerTB.Instance.DIYStoreUpgradePrefab, content);
                // The upgrade info sits on the prefab's first child. The affordability loop below
                // reads the same child.
                var infoComponent = shopItem.transform.GetChild(0).GetComponent<DIYShopUpgradeInfo>();
                infoComponent.upgrade = upgrade; // Give it the DIYStoreUpgrade
            }
        }

        // Regardless of day change, refresh “affordability” states for the currently displayed items
        foreach (Transform child in content)
        {
            child.GetChild(0).GetComponent<DIYShopUpgradeInfo>().CheckIfAffordable();
        }

        // Update the day reference
        GameManagerTB.Instance.lastInteractedDayDIYStore = GameManagerTB.Instance.day;
    }

    /// <summary>
    /// A follow-up tier stays hidden until its prerequisite is owned; having it on offer is not
    /// enough. 1121 needs 1120, which needs 1119, so that chain unlocks one purchase at a time.
    /// This runs after the owned filter and before the daily cap, so hidden tiers never take one of
    /// the eight slots.
    /// </summary>
    public void CheckTieredUpgrades()
    {
        // Rupert's logs (propane tank) (Must own upgrade 1101 for client folks to start appearing)
        if(!GameManagerTB.Instance.ownedDIYUpgrades.Contains(1101))
            upgradesToChooseFrom.Remove(upgradesToChooseFrom.Where(upgrade => upgrade.Id == 1102).FirstOrDefault());
        if (!GameManagerTB.Instance.ownedDIYUpgrades.Contains(1103))
            upgradesToChooseFrom.Remove(upgradesToChooseFrom.Where(upgrade => upgrade.Id == 1104).FirstOrDefault());
        // Ashy McGee's Lumberyard (generator) (Must own upgrade 1105 for client folks to start appearing)
        if (!GameManagerTB.Instance.ownedDIYUpgrades.Contains(1105))
            upgradesToChooseFrom.Remove(upgradesToChooseFrom.Where(upgrade => upgrade.Id == 1106).FirstOrDefault());
        if (!GameManagerTB.Instance.ownedDIYUpgrades.Contains(1107))
            upgradesToChooseFrom.Remove(upgradesToChooseFrom.Where(upgrade => upgrade.Id == 1108).FirstOrDefault());
        // Coral
        if (!GameManagerTB.Instance.ownedDIYUpgrades.Contains(1110))
            upgradesToChooseFrom.Remove(upgradesToChooseFrom.Where(upgrade => upgrade.Id == 1111).FirstOrDefault());
        // Undersea
        if (!GameManagerTB.Instance.ownedDIYUpgrades.Contains(1113))
            upgradesToChooseFrom.Remove(upgradesToChooseFrom.Where(upgrade => upgrade.Id == 1114).FirstOrDefault());
        // Dolphins
        if (!GameManagerTB.Instance.ownedDIYUpgrades.Contains(1115))
            upgradesToChooseFrom.Remove(upgradesToChooseFrom.Where(upgrade => upgrade.Id == 1116).FirstOrDefault());
        // Supercharger
        if (!GameManagerTB.Instance.ownedDIYUpgrades.Contains(1119))
            upgradesToChooseFrom.Remove(upgradesToChooseFrom.Where(upgrade => upgrade.Id == 1120).FirstOrDefault());
        // Keen Eye
        if (!GameManagerTB.Instance.ownedDIYUpgrades.Contains(1120))
            upgradesToChooseFrom.Remove(upgradesToChooseFrom.Where(upgrade => upgrade.Id == 1121).FirstOrDefault());
    }

    private void OnDisable()
    {
        diyAmbLoop.Stop();
    }
}
