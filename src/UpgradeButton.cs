/*
 * Handles purchase clicks on upgrade entries in three shop scenes and applies each bought
 * upgrade's effect to shared game state. UpgradeButtonOnClick branches on the current scene's name
 * and reads the upgrade from a scene-specific info component on the button's parent. It checks
 * gold and ownership, then deducts the cost, records the Id in the matching owned list, rechecks
 * every entry's affordability and grants achievements. ApplyUpgradeEffect then turns the Id into a
 * stat change or into changes on each beach's objects; only the DIY and electronics branches call
 * it. All this state lives on GameManagerTB.Instance and the store managers' singletons.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Spine.Unity;

public class UpgradeButton : MonoBehaviour
{
    /// <summary>
    /// Expects the parent to carry the info component that matches the active scene. The three
    /// scene names differ, so at most one branch runs, and in any other scene the click does
    /// nothing.
    /// </summary>
    public void UpgradeButtonOnClick()
    {
        if(GameManagerTB.Instance.currentScene.name == "DIYStore")
        {
            // Buys only when the cost is at most the current gold and the Id is not yet owned.
            // Equal gold still buys and leaves 0, and a click on an owned Id does nothing.
            if (transform.parent.GetComponent<DIYShopUpgradeInfo>().upgrade.Cost <= GameManagerTB.Instance.goldAmount && !GameManagerTB.Instance.ownedDIYUpgrades.Contains(transform.parent.GetComponent<DIYShopUpgradeInfo>().upgrade.Id))
            {
                // The purchase sound is found by path, under the scene object named Audio, on
                // every click.
                GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("BuySomething").GetComponent<AudioSource>());

                // Disabling this button at once stops this entry from being bought again through
                // the same button.
                GetComponent<Button>().interactable = false;

                // The indicator gets the negated cost, so a 50-gold upgrade shows -50 over its
                // entry.
                GameManagerTB.Instance.DisplayInPlaceGoldChangeIndicator(-transform.parent.GetComponent<DIYShopUpgradeInfo>().upgrade.Cost, transform.parent, 1f, true);
                // goldAmount is changed directly, so the displayed amount only catches up with the
                // UpdateGoldAmountText call that follows.
                GameManagerTB.Instance.goldAmount -= transform.parent.GetComponent<DIYShopUpgradeInfo>().upgrade.Cost;
                GameManagerTB.Instance.UpdateGoldAmountText();

                // The Id is recorded before the recheck loop, so every entry sees both the lower
                // gold and the new ownership.
                GameManagerTB.Instance.ownedDIYUpgrades.Add(transform.parent.GetComponent<DIYShopUpgradeInfo>().upgrade.Id);
                // Lower gold can make other DIY entries unaffordable, so all of them under the
                // store's content are rechecked.
                foreach(DIYShopUpgradeInfo upgradeInfo in DIYStoreManager.Instance.content.GetComponentsInChildren<DIYShopUpgradeInfo>())
                {
                    upgradeInfo.CheckIfAffordable();
                }
                // These thresholds are tested on every DIY purchase, so Achieve("ach45") runs
                // again on each later buy. At 10 owned, both calls run.
                if (GameManagerTB.Instance.ownedDIYUpgrades.Count >= 5)
                {
                    SteamAchievementManager.Instance.Achieve("ach45");
                }
                if (GameManagerTB.Instance.ownedDIYUpgrades.Count >= 10)
                {
                    SteamAchievementManager.Instance.Achieve("ach46");
                }

                // Runs after the bookkeeping; the method reads the Id again from the same parent
                // component.
                ApplyUpgradeEffect();
                // Ids 1112, 1105, 1101, 1109 and 1110 each spawn one store-lady message with a
                // fixed line Id (8001, 8003, 8004, 8005, 8006). Any other DIY Id shows no message.
                if(transform.parent.GetComponent<DIYShopUpgradeInfo>().upgrade.Id == 1112)
                {
                    // The message is created under the store manager and then moved to Grandma's
                    // sibling index. If Grandma shares that parent, the message lands just before
                    // Grandma and so draws behind it in UI order.
                    GameObject storeLadyMessageInfo = Instantiate(DIYStoreManager.Instance.storeLadyMessageInfoPrefab, DIYStoreManager.Instance.transform);
                    // The line is looked up by Id in the shared storeLadyLines collection.
                    storeLadyMessageInfo.GetComponent<StoreLadyMessageInfo>().storeLadyLine = GameManagerTB.Instance.storeLadyLines.GetStoreLadyLineById(8001);
                    storeLadyMessageInfo.transform.SetSiblingIndex(GameObject.Find("Grandma").transform.GetSiblingIndex());
                }
                else if(transform.parent.GetComponent<DIYShopUpgradeInfo>().upgrade.Id == 1105)
                {
                    GameObject storeLadyMessageInfo = Instantiate(DIYStoreManager.Instance.storeLadyMessageInfoPrefab, DIYStoreManager.Instance.transform);
                    storeLadyMessageInfo.GetComponent<StoreLadyMessageInfo>().storeLadyLine = GameManagerTB.Instance.storeLadyLines.GetStoreLadyLineById(8003);
                    storeLadyMessageInfo.transform.SetSiblingIndex(GameObject.Find("Grandma").transform.GetSiblingIndex());
                }
                else if (transform.parent.GetComponent<DIYShopUpgradeInfo>().upgrade.Id == 1101)
                {
                    GameObject storeLadyMessageInfo = Instantiate(DIYStoreManager.Instance.storeLadyMessageInfoPrefab, DIYStoreManager.Instance.transform);
                    storeLadyMessageInfo.GetComponent<StoreLadyMessageInfo>().storeLadyLine = GameManagerTB.Instance.storeLadyLines.GetStoreLadyLineById(8004);
                    storeLadyMessageInfo.transform.SetSiblingIndex(GameObject.Find("Grandma").transform.GetSiblingIndex());
                }
                else if (transform.parent.GetComponent<DIYShopUpgradeInfo>().upgrade.Id == 1109)
                {
                    GameObject storeLadyMessageInfo = Instantiate(DIYStoreManager.Instance.storeLadyMessageInfoPrefab, DIYStoreManager.Instance.transform);
                    storeLadyMessageInfo.GetComponent<StoreLadyMessageInfo>().storeLadyLine = GameManagerTB.Instance.storeLadyLines.GetStoreLadyLineById(8005);
                    storeLadyMessageInfo.transform.SetSiblingIndex(GameObject.Find("Grandma").transform.GetSiblingIndex());
                }
                else if (transform.parent.GetComponent<DIYShopUpgradeInfo>().upgrade.Id == 1110)
                {
                    GameObject storeLadyMessageInfo = Instantiate(DIYStoreManager.Instance.storeLadyMessageInfoPrefab, DIYStoreManager.Instance.transform);
                    storeLadyMessageInfo.GetComponent<StoreLadyMessageInfo>().storeLadyLine = GameManagerTB.Instance.storeLadyLines.GetStoreLadyLineById(8006);
                    storeLadyMessageInfo.transform.SetSiblingIndex(GameObject.Find("Grandma").transform.GetSiblingIndex());
                }
            }
        }

        if(GameManagerTB.Instance.currentScene.name == "ElectronicsStore")
        {
            // In the demo build, an upgrade not flagged AvailableInDemo plays the negative sound,
            // shows the full-game warning and returns. This happens before any gold or ownership
            // check, so no gold changes.
            if(DemoManager.instance.IsDemo() && !transform.parent.GetComponent<ElectronicsShopUpgradeInfo>().upgrade.AvailableInDemo)
            {
                GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UINegative").GetComponent<AudioSource>());
                GameManagerTB.Instance.DisplayWarningMessage(GameManagerTB.Instance.availableInFullGameMessagePrefab, transform.parent, 1f, 0.5f);
                return;
            }

            // Uses the same gold and ownership rule as the DIY branch, applied to the electronics
            // owned list.
            if (transform.parent.GetComponent<ElectronicsShopUpgradeInfo>().upgrade.Cost <= GameManagerTB.Instance.goldAmount && !GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(transform.parent.GetComponent<ElectronicsShopUpgradeInfo>().upgrade.Id))
            {
                GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("BuySomething").GetComponent<AudioSource>());

                GetComponent<Button>().interactable = false;

                GameManagerTB.Instance.DisplayInPlaceGoldChangeIndicator(-transform.parent.GetComponent<ElectronicsShopUpgradeInfo>().upgrade.Cost, transform.parent, 1f, true);
                GameManagerTB.Instance.goldAmount -= transform.parent.GetComponent<ElectronicsShopUpgradeInfo>().upgrade.Cost;
                GameManagerTB.Instance.UpdateGoldAmountText();

                GameManagerTB.Instance.ownedElectronicsUpgrades.Add(transform.parent.GetComponent<ElectronicsShopUpgradeInfo>().upgrade.Id);
                // Electronics entries are collected from the whole manager transform rather than
                // from a content object.
                foreach (ElectronicsShopUpgradeInfo upgradeInfo in ElectronicsStoreManager.Instance.transform.GetComponentsInChildren<ElectronicsShopUpgradeInfo>())
                {
                    upgradeInfo.CheckIfAffordable();
                }
                // ach44 comes at five electronics upgrades owned.
                if (GameManagerTB.Instance.ownedElectronicsUpgrades.Count >= 5)
                {
                    SteamAchievementManager.Instance.Achieve("ach44");
                }
                // ach53 needs the owned count to equal the catalog's upgrade count, e.g. 12 of 12.
                // The Contains check keeps duplicates out of the owned list, so equal counts mean
                // every listed upgrade has been bought.
                if (GameManagerTB.Instance.ownedElectronicsUpgrades.Count == GameManagerTB.Instance.electronicsStoreUpgrades.upgrades.Count)
                {
                    SteamAchievementManager.Instance.Achieve("ach53");
                }

                // This runs only after a purchase, so a demo-blocked or unaffordable click never
                // reaches the effect.
                ApplyUpgradeEffect();
            }
        }

        if(GameManagerTB.Instance.currentScene.name == "LAWStore") 
        {
            // The same gold and ownership check applies to law upgrades, before their own
            // prerequisites.
            if (transform.parent.GetComponent<LawShopUpgradeInfo>().upgrade.Cost <= GameManagerTB.Instance.goldAmount && !GameManagerTB.Instance.ownedLawUpgrades.Contains(transform.parent.GetComponent<LawShopUpgradeInfo>().upgrade.Id))
            {
                // Law upgrades also have prerequisites. 1301, 1302 and 1303 each need four
                // pollutant Ids cleaned (2001–2004, 2005–2008, 2009–2012). 1304 needs 2013–2016
                // plus at least six signatures, and 1305 needs nothing more. Any other Id fails
                // every clause. When this is unmet the click gives no sound or message.
                if(
                    (transform.parent.GetComponent<LawShopUpgradeInfo>().upgrade.Id == 1301 && GameManagerTB.Instance.pollutantsCleaned.Contains(2001) && GameManagerTB.Instance.pollutantsCleaned.Contains(2002) && GameManagerTB.Instance.pollutantsCleaned.Contains(2003) && GameManagerTB.Instance.pollutantsCleaned.Contains(2004)) ||
                    (transform.parent.GetComponent<LawShopUpgradeInfo>().upgrade.Id == 1302 && GameManagerTB.Instance.pollutantsCleaned.Contains(2005) && GameManagerTB.Instance.pollutantsCleaned.Contains(2006) && GameManagerTB.Instance.pollutantsCleaned.Contains(2007) && GameManagerTB.Instance.pollutantsCleaned.Contains(2008)) ||
                    (transform.parent.GetComponent<LawShopUpgradeInfo>().upgrade.Id == 1303 && GameManagerTB.Instance.pollutantsCleaned.Contains(2009) && GameManagerTB.Instance.pollutantsCleaned.Contains(2010) && GameManagerTB.Instance.pollutantsCleaned.Contains(2011) && GameManagerTB.Instance.pollutantsCleaned.Contains(2012)) ||
                    (transform.parent.GetComponent<LawShopUpgradeInfo>().upgrade.Id == 1304 && GameManagerTB.Instance.signaturesCollected.Count >= 6 && GameManagerTB.Instance.pollutantsCleaned.Contains(2013) && GameManagerTB.Instance.pollutantsCleaned.Contains(2014) && GameManagerTB.Instance.pollutantsCleaned.Contains(2015) && GameManagerTB.Instance.pollutantsCleaned.Contains(2016)) ||
                    (transform.parent.GetComponent<LawShopUpgradeInfo>().upgrade.Id == 1305)
                )
                {
                    GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("BuySomething").GetComponent<AudioSource>());

                    GetComponent<Button>().interactable = false;

                    GameManagerTB.Instance.DisplayInPlaceGoldChangeIndicator(-transform.parent.GetComponent<LawShopUpgradeInfo>().upgrade.Cost, transform.parent, 1f, true);
                    GameManagerTB.Instance.goldAmount -= transform.parent.GetComponent<LawShopUpgradeInfo>().upgrade.Cost;
                    GameManagerTB.Instance.UpdateGoldAmountText();

                    // Recording the Id stops a second purchase, since the ownership check above
                    // rejects it.
                    GameManagerTB.Instance.ownedLawUpgrades.Add(transform.parent.GetComponent<LawShopUpgradeInfo>().upgrade.Id);
                    // Entries under the law store's content are rechecked after gold drops.
                    foreach (LawShopUpgradeInfo upgradeInfo in LawStoreManager.Instance.content.GetComponentsInChildren<LawShopUpgradeInfo>())
                    {
                        upgradeInfo.CheckIfAffordable();
                    }

                    // Only 1301–1303 grant achievements (ach32–ach34). Law purchases never call
                    // ApplyUpgradeEffect, so their effects are not applied here.
                    if(transform.parent.GetComponent<LawShopUpgradeInfo>().upgrade.Id == 1301)
                    {
                        SteamAchievementManager.Instance.Achieve("ach32");
                    }
                    if(transform.parent.GetComponent<LawShopUpgradeInfo>().upgrade.Id == 1302)
                    {
                        SteamAchievementManager.Instance.Achieve("ach33");
                    }
                    if(transform.parent.GetComponent<LawShopUpgradeInfo>().upgrade.Id == 1303)
                    {
                        SteamAchievementManager.Instance.Achieve("ach34");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps the bought Id to its effect in the current scene, reading the Id again from the
    /// parent's info component. Being private, it runs only from the purchase paths above, and the
    /// ownership check makes that once per Id. Ids with no branch change nothing.
    /// </summary>
    private void ApplyUpgradeEffect()
    {
        if (GameManagerTB.Instance.currentScene.name == "DIYStore")
        {
            // DIY effects add or subtract 5 or 10 on shared stats, and paired Ids stack. Owning
            // both 1105 and 1106 raises baseBargainSuccessChance by 10 in total. 1101 has no
            // branch here, so it only triggers its message.
            if(transform.parent.GetComponent<DIYShopUpgradeInfo>().upgrade.Id == 1105)
            {
                GameManagerTB.Instance.baseBargainSuccessChance += 5;
            }
            else if(transform.parent.GetComponent<DIYShopUpgradeInfo>().upgrade.Id == 1106)
            {
                GameManagerTB.Instance.baseBargainSuccessChance += 5;
            }
            else if(transform.parent.GetComponent<DIYShopUpgradeInfo>().upgrade.Id == 1109)
            {
                // taxPercentage drops by 5 points as a plain subtraction.
                GameManagerTB.Instance.taxPercentage -= 5;
            }
            else if(transform.parent.GetComponent<DIYShopUpgradeInfo>().upgrade.Id == 1110)
            {
                // 1110 and 1111 each lower instantLeaveChance by 5, so owning both gives -10.
                GameManagerTB.Instance.instantLeaveChance -= 5;
            }
            else if(transform.parent.GetComponent<DIYShopUpgradeInfo>().upgrade.Id == 1111)
            {
                GameManagerTB.Instance.instantLeaveChance -= 5;
            }
            else if(transform.parent.GetComponent<DIYShopUpgradeInfo>().upgrade.Id == 1112)
            {
                // Lowers the patience a customer loses when rejected by 5.
                GameManagerTB.Instance.patienceLostUponRejection -= 5;
            }
            else if(transform.parent.GetComponent<DIYShopUpgradeInfo>().upgrade.Id == 1113)
            {
                // 1113 and 1114 each add 10 to baseCustomerPatience, 20 together.
                GameManagerTB.Instance.baseCustomerPatience += 10;
            }
            else if(transform.parent.GetComponent<DIYShopUpgradeInfo>().upgrade.Id == 1114)
            {
                GameManagerTB.Instance.baseCustomerPatience += 10;
            }
            else if (transform.parent.GetComponent<DIYShopUpgradeInfo>().upgrade.Id == 1115)
            {
                // 1115 and 1116 each raise priceIncreasePercentage by 5, 10 together.
                GameManagerTB.Instance.priceIncreasePercentage += 5;
            }
            else if (transform.parent.GetComponent<DIYShopUpgradeInfo>().upgrade.Id == 1116)
            {
                GameManagerTB.Instance.priceIncreasePercentage += 5;
            }
        }

        if (GameManagerTB.Instance.currentScene.name == "ElectronicsStore")
        {
            // Tool upgrades 1201–1203 apply to every beach in beachParents. Each one shows that
            // tool's slot and activates one hidden decoy in the front tool holder.
            if (transform.parent.GetComponent<ElectronicsShopUpgradeInfo>().upgrade.Id == 1201)
            {
                foreach (GameObject beachParent in GameManagerTB.Instance.beachParents)
                {
                    beachParent.GetComponent<BeachManager>().metalDetectorSlot.SetActive(true);

                    Transform toolHolderFrontParent = beachParent.GetComponent<BeachManager>().toolHolderFrontParent;
                    // Scans children from last to first and activates only the first inactive one.
                    // Each tool purchase therefore reveals one decoy, working back from the end;
                    // with 4 children where indices 2 and 3 are hidden, index 3 goes first, then
                    // 2. If all are already active, nothing changes.
                    for (int i = toolHolderFrontParent.childCount - 1; i >= 0; i--)
                    {
                        GameObject toolDecoy = toolHolderFrontParent.GetChild(i).gameObject;
                        if (!toolDecoy.activeSelf)
                        {
                            toolDecoy.SetActive(true);
                            break;
                        }
                    }
                }
            }
            else if (transform.parent.GetComponent<ElectronicsShopUpgradeInfo>().upgrade.Id == 1202)
            {
                // Same as 1201, for the rarity meter slot.
                foreach (GameObject beachParent in GameManagerTB.Instance.beachParents)
                {
                    beachParent.GetComponent<BeachManager>().rarityMeterSlot.SetActive(true);

                    Transform toolHolderFrontParent = beachParent.GetComponent<BeachManager>().toolHolderFrontParent;
                    for (int i = toolHolderFrontParent.childCount - 1; i >= 0; i--)
                    {
                        GameObject toolDecoy = toolHolderFrontParent.GetChild(i).gameObject;
                        if (!toolDecoy.activeSelf)
                        {
                            toolDecoy.SetActive(true);
                            break;
                        }
                    }
                }
            }
            else if (transform.parent.GetComponent<ElectronicsShopUpgradeInfo>().upgrade.Id == 1203)
            {
                // Same as 1201, for the sonar scanner slot.
                foreach (GameObject beachParent in GameManagerTB.Instance.beachParents)
                {
                    beachParent.GetComponent<BeachManager>().sonarScannerSlot.SetActive(true);

                    Transform toolHolderFrontParent = beachParent.GetComponent<BeachManager>().toolHolderFrontParent;
                    for (int i = toolHolderFrontParent.childCount - 1; i >= 0; i--)
                    {
                        GameObject toolDecoy = toolHolderFrontParent.GetChild(i).gameObject;
                        if (!toolDecoy.activeSelf)
                        {
                            toolDecoy.SetActive(true);
                            break;
                        }
                    }
                }
            }
            else if (transform.parent.GetComponent<ElectronicsShopUpgradeInfo>().upgrade.Id == 1204)
            {
                foreach (GameObject beachParent in GameManagerTB.Instance.beachParents)
                {
                    // Trash-bin tiers set capacity to the fixed values 6, 8 and 10 rather than
                    // adding, so the tier bought last decides it; buying 1204 after 1206 would
                    // give 6. UpdateCapacityText refreshes the shown number.
                    beachParent.GetComponent<BeachManager>().trashBin.GetComponent<TrashBin>().capacity = 6;
                    beachParent.GetComponent<BeachManager>().trashBin.GetComponent<TrashBin>().UpdateCapacityText();
                }
            }
            else if (transform.parent.GetComponent<ElectronicsShopUpgradeInfo>().upgrade.Id == 1205)
            {
                foreach (GameObject beachParent in GameManagerTB.Instance.beachParents)
                {
                    beachParent.GetComponent<BeachManager>().trashBin.GetComponent<TrashBin>().capacity = 8;
                    beachParent.GetComponent<BeachManager>().trashBin.GetComponent<TrashBin>().UpdateCapacityText();
                }
            }
            else if (transform.parent.GetComponent<ElectronicsShopUpgradeInfo>().upgrade.Id == 1206)
            {
                foreach (GameObject beachParent in GameManagerTB.Instance.beachParents)
                {
                    beachParent.GetComponent<BeachManager>().trashBin.GetComponent<TrashBin>().capacity = 10;
                    beachParent.GetComponent<BeachManager>().trashBin.GetComponent<TrashBin>().UpdateCapacityText();
                }
            }
            else if (transform.parent.GetComponent<ElectronicsShopUpgradeInfo>().upgrade.Id == 1207)
            {
                foreach (GameObject beachParent in GameManagerTB.Instance.beachParents)
                {
                    // Treasure-bag tiers work the same way, setting capacity to fixed values 6, 8
                    // and 10 on every beach.
                    beachParent.GetComponent<BeachManager>().treasureBag.GetComponent<TreasureBag>().capacity = 6;
                    beachParent.GetComponent<BeachManager>().treasureBag.GetComponent<TreasureBag>().UpdateCapacityText();
                }
            }
            else if (transform.parent.GetComponent<ElectronicsShopUpgradeInfo>().upgrade.Id == 1208)
            {
                foreach (GameObject beachParent in GameManagerTB.Instance.beachParents)
                {
                    beachParent.GetComponent<BeachManager>().treasureBag.GetComponent<TreasureBag>().capacity = 8;
                    beachParent.GetComponent<BeachManager>().treasureBag.GetComponent<TreasureBag>().UpdateCapacityText();
                }
            }
            else if (transform.parent.GetComponent<ElectronicsShopUpgradeInfo>().upgrade.Id == 1209)
            {
                foreach (GameObject beachParent in GameManagerTB.Instance.beachParents)
                {
                    beachParent.GetComponent<BeachManager>().treasureBag.GetComponent<TreasureBag>().capacity = 10;
                    beachParent.GetComponent<BeachManager>().treasureBag.GetComponent<TreasureBag>().UpdateCapacityText();
                }
            }
            else if (transform.parent.GetComponent<ElectronicsShopUpgradeInfo>().upgrade.Id == 1210)
            {
                foreach (GameObject beachParent in GameManagerTB.Instance.beachParents)
                {
                    // Shovel tiers swap the Spine skin on every beach's shovel graphic.
                    // SetSlotsToSetupPose resets slot attachments to the new skin's setup, and
                    // Apply re-poses the skeleton from the current animation state so the change
                    // shows at once.
                    SkeletonGraphic shovelSkeetonGraphic = beachParent.GetComponent<BeachManager>().shovel.GetComponent<Shovel>().shovelSkeletonGraphic;
                    shovelSkeetonGraphic.Skeleton.SetSkin("better");
                    shovelSkeetonGraphic.Skeleton.SetSlotsToSetupPose();
                    shovelSkeetonGraphic.AnimationState.Apply(shovelSkeetonGraphic.Skeleton);
                }
            }
            else if (transform.parent.GetComponent<ElectronicsShopUpgradeInfo>().upgrade.Id == 1211)
            {
                foreach (GameObject beachParent in GameManagerTB.Instance.beachParents)
                {
                    SkeletonGraphic shovelSkeetonGraphic = beachParent.GetComponent<BeachManager>().shovel.GetComponent<Shovel>().shovelSkeletonGraphic;
                    // Same swap, using the "even-better" skin.
                    shovelSkeetonGraphic.Skeleton.SetSkin("even-better");
                    shovelSkeetonGraphic.Skeleton.SetSlotsToSetupPose();
                    shovelSkeetonGraphic.AnimationState.Apply(shovelSkeetonGraphic.Skeleton);
                }
            }
            else if (transform.parent.GetComponent<ElectronicsShopUpgradeInfo>().upgrade.Id == 1212)
            {
                foreach (GameObject beachParent in GameManagerTB.Instance.beachParents)
                {
                    SkeletonGraphic shovelSkeetonGraphic = beachParent.GetComponent<BeachManager>().shovel.GetComponent<Shovel>().shovelSkeletonGraphic;
                    // Same swap, using the "Shovultra" skin.
                    shovelSkeetonGraphic.Skeleton.SetSkin("Shovultra");
                    shovelSkeetonGraphic.Skeleton.SetSlotsToSetupPose();
                    shovelSkeetonGraphic.AnimationState.Apply(shovelSkeetonGraphic.Skeleton);
                }
            }
        }
    }
}
