// P1 DIY store, P2 electronics store, P3 law store and P7 the player's home, through the host's scenes and input.
using System.IO;
using System.Linq;
using Host;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests continue a saved game, travel between places by clicking the map, and check what each
    /// store offers, what a purchase costs and what ends up in Game.json.
    /// </summary>
    public class ShopsTests
    {
        /// <summary>Continues a saved game (Game.json) in the full version or the demo.</summary>
        static TestGame Continue(string save, bool full = true)
        {
            TestGame game = new TestGame();
            // The save is written before Start so ContinueButton resumes exactly this state.
            File.WriteAllText(Path.Combine(game.DataDir, "Game.json"), save);
            game.Start();
            // Without this call the run stays a demo, which the demo-lock test relies on; the
            // version is set before the Continue click.
            if (full) Application.SetVersionForTest("1.0.0");
            game.Do("click Menu/MainPanel/ContinueButton").Do("wait 2");
            return game;
        }

        /// <summary>Travels as the player does: the current place's map button (closing a completion popup the
        /// map may show first), then a place on the map.</summary>
        static void Travel(TestGame game, string place)
        {
            // Built from the current scene's name: on Beach(Scrollable) the map is
            // GameCanvas/Beach(Scrollable)/Map(Clone) and its button
            // GameCanvas/Beach(Scrollable)/MapButton.
            string map = "GameCanvas/" + GameManagerTB.Instance.currentScene.name + "/Map(Clone)";
            game.Do("click " + map.Replace("Map(Clone)", "MapButton")).Do("wait 3");
            // Only the map's direct children are checked; any whose name ends in Popup(Clone) is
            // closed through its CloseButton before the place is clicked.
            foreach (Transform popup in GameHost.Resolve(map).transform)
                if (popup.name.EndsWith("Popup(Clone)")) game.Do("click " + map + "/" + popup.name + "/CloseButton").Do("wait 1");
            // The path is quoted because place names such as "Upgrade Shop" contain spaces.
            game.Do("click \"" + map + "/ScrollableParent/" + place + "\"").Do("wait 3");
        }

        static int[] DiyOffers()
        {
            // Offer ids in hierarchy order, the order the store lays them out.
            return GameHost.Resolve("GameCanvas/DIYStore/Content").GetComponentsInChildren<DIYShopUpgradeInfo>().Select(info => info.upgrade.Id).ToArray();
        }

        [Fact]
        public void DiyStoreOffersEightUnownedWithoutHiddenTiersForTheDayAndGrandmaTalks()
        {
            using (TestGame game = Continue("{\"currentDay\":2,\"goldAmount\":100}"))
            {
                Travel(game, "Upgrade Shop");

                int[] offers = DiyOffers();
                Assert.Equal(8, offers.Distinct().Count());
                // None of these ids may be among the day's offers.
                Assert.Empty(offers.Intersect(new[] { 1102, 1104, 1106, 1108, 1111, 1114, 1116, 1120, 1121 }));

                Travel(game, "Home");
                Travel(game, "Upgrade Shop");
                // A round trip on the same day must give the same offers in the same order, so the
                // selection is fixed for the day.
                Assert.Equal(offers, DiyOffers());

                // Grandma: one of her voices and her line that isn't a purchase's.
                game.Do("click GameCanvas/DIYStore/Grandma").Do("wait 0.2");
                // A DIYTeyze voice must be playing right after the click.
                Assert.Contains(Object.FindObjectsByType<AudioSource>(FindObjectsInactive.Exclude, FindObjectsSortMode.None), a => a.name.StartsWith("DIYTeyze") && a.isPlaying);
                Assert.Equal(GameManagerTB.Instance.storeLadyLines.GetStoreLadyLineById(8002).Text, Text("GameCanvas/DIYStore/StoreLadyMessagePrefab(Clone)/Text"));
                game.Do("wait 2").Do("click GameCanvas/DIYStore/StoreLadyMessagePrefab(Clone)").Do("wait 1");
                // After two seconds a click dismisses the message.
                Assert.Null(GameHost.Resolve("GameCanvas/DIYStore/StoreLadyMessagePrefab(Clone)"));
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void ElectronicsStoreOffersTheNextTierOnly()
        {
            using (TestGame game = Continue("{\"currentDay\":4,\"ownedElectronicsUpgrades\":[1201,1204,1207,1208]}"))
            {
                Travel(game, "Electronics Store");
                // With the owned ids saved, the expected list is what the store shows, in this
                // order.
                Assert.Equal(new[] { 1202, 1203, 1205, 1209, 1210, 1213, 1214, 1215, 1216, 1217, 1218, 1219, 1220, 1221 }, GameHost.Resolve("GameCanvas/ElectronicsStore/Content").GetComponentsInChildren<ElectronicsShopUpgradeInfo>().Select(info => info.upgrade.Id));
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void LawOffersStayGreyedUntilTheirPollutantsAndSignatures()
        {
            using (TestGame game = Continue("{\"currentDay\":6,\"goldAmount\":1000,\"pollutantsCleaned\":[2001,2002,2003,2004,2013,2014,2015,2016],\"signaturesCollected\":[\"Zoey\"]}"))
            {
                Travel(game, "LAW Store");
                LawShopUpgradeInfo[] offers = GameHost.Resolve("GameCanvas/LAWStore/Content").GetComponentsInChildren<LawShopUpgradeInfo>();
                Assert.Equal(new[] { 1301, 1302, 1303, 1304, 1305 }, offers.Select(o => o.upgrade.Id).ToArray());
                // Each offer's first child holds its buy button; only the first and last are
                // interactable here.
                bool[] buyable = offers.Select(o => o.transform.GetChild(0).GetComponent<Button>().interactable).ToArray();
                Assert.Equal(new[] { true, false, false, false, true }, buyable);

                // Shift+8: seven signatures; back in the store the same day, 1304 can be bought.
                Travel(game, "Home");
                game.Do("key LeftShift Alpha8");
                Travel(game, "LAW Store");
                // offers[3] is from the array read before the trip, so this check needs the store
                // to keep the same offer objects across visits.
                Assert.True(offers[3].transform.GetChild(0).GetComponent<Button>().interactable);
                game.AssertNoExceptions();
            }
        }

        static string Text(string path) { return GameHost.Resolve(path).GetComponent<TMP_Text>().text; }

        /// <summary>
        /// Reads whether an offer's buy button is interactable; the offer path may carry a "#n"
        /// suffix.
        /// </summary>
        static bool Buyable(string offer) { return GameHost.Resolve(offer + "/Info/BuyButton").GetComponent<Button>().interactable; }

        [Fact]
        public void DiyStorePurchasePaysSpeaksAndIsSavedAtTheDayEnd()
        {
            using (TestGame game = Continue("{\"currentDay\":2,\"goldAmount\":100,\"ownedDIYUpgrades\":[1103,1104,1107,1108,1113,1114,1117,1118]}"))
            {
                const string Offer = "GameCanvas/DIYStore/Content/DIYStoreUpgrade(Clone)";
                Travel(game, "Upgrade Shop");
                Assert.Equal(new[] { 1101, 1105, 1109, 1110, 1112, 1115, 1119 }, DiyOffers());
                // The beach's creatures may have brought a few gold to the tide on the way.
                int gold = GameManagerTB.Instance.goldAmount;

                game.Do("click " + Offer + "/Info/BuyButton").Do("wait 1");
                // The first offer, 1101, costs 60, and the store's gold text shows the lowered
                // total.
                Assert.Equal((gold - 60).ToString(), Text("GameCanvas/DIYStore/GoldInfo/GoldAmountText"));
                Assert.False(Buyable(Offer));
                Assert.Equal(GameManagerTB.Instance.storeLadyLines.GetStoreLadyLineById(8004).Text, Text("GameCanvas/DIYStore/StoreLadyMessagePrefab(Clone)/Text"));
                // 1105 costs 90: its button is off and a click buys nothing.
                Assert.False(Buyable(Offer + "#2"));
                game.Do("click " + Offer + "#2/Info/BuyButton");
                // Gold is still the total after the first purchase, so the disabled button charged
                // nothing.
                Assert.Equal(gold - 60, GameManagerTB.Instance.goldAmount);

                Travel(game, "Beach");
                // Travelling to the beach asks to start a new day; confirming it writes the save.
                game.Do("click GameCanvas/DIYStore/Map(Clone)/NewDayWarningPanel(Clone)/Panel/MapConfirmButton").Do("wait 4");
                // The bought id is appended after the ids the save already held.
                Assert.Contains("\"ownedDIYUpgrades\":[1103,1104,1107,1108,1113,1114,1117,1118,1101]", File.ReadAllText(Path.Combine(game.DataDir, "Game.json")));
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void ElectronicsStoreOpensOnDayThreeKeepsDemoLockedOffersAndRaisesTheBinOnTheBeach()
        {
            // false keeps this run a demo, so full-game offers stay locked.
            using (TestGame game = Continue("{\"currentDay\":2,\"goldAmount\":1000,\"ownedElectronicsUpgrades\":[1210,1211]}", false))
            {
                const string P = "GameCanvas/Beach(Scrollable)/Map(Clone)/ScrollableParent";
                game.Do("click GameCanvas/Beach(Scrollable)/MapButton").Do("wait 3");
                game.Do("click \"" + P + "/Electronics Store\"").Do("wait 0.5");
                // On day 2 the electronics store shows its day-3 lock message instead of opening.
                Assert.Equal("Unlocks on Day 3", Text(P + "/Electronics Store/UnlocksOnDayXWarningMessage(Clone)"));
                game.Do("click " + P + "/Beach").Do("wait 1");
                // Confirming the new day moves to day 3, after which Travel can open the store.
                game.Do("click GameCanvas/Beach(Scrollable)/Map(Clone)/NewDayWarningPanel(Clone)/Panel/MapConfirmButton").Do("wait 4");
                Travel(game, "Electronics Store");

                const string Offer = "GameCanvas/ElectronicsStore/Content/ElectronicsStoreUpgrade(Clone)";
                int gold = GameManagerTB.Instance.goldAmount;
                Assert.Equal(1212, GameHost.Resolve(Offer + "#6/Info").GetComponent<ElectronicsShopUpgradeInfo>().upgrade.Id);
                game.Do("click " + Offer + "#6/Info/BuyButton").Do("wait 0.2");
                // Buying the demo-locked sixth offer only shows the full-game message and the gold
                // stays the same.
                Assert.NotNull(GameHost.Resolve(Offer + "#6/Info/AvailableInFullGameMessage(Clone)"));
                Assert.Equal(gold, GameManagerTB.Instance.goldAmount);

                Assert.Equal(1204, GameHost.Resolve(Offer + "#4/Info").GetComponent<ElectronicsShopUpgradeInfo>().upgrade.Id);
                game.Do("click " + Offer + "#4/Info/BuyButton").Do("wait 1");
                // 1204 costs 150, and the beach's bin capacity text becomes "0/6".
                Assert.Equal(gold - 150, GameManagerTB.Instance.goldAmount);
                Assert.Equal("0/6", GameManagerTB.Instance.beachParent.GetComponent<BeachManager>().trashBinCapacityText.GetComponent<TMP_Text>().text);
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void LawStoreSellsWhatItsPollutantsAllow()
        {
            using (TestGame game = Continue("{\"currentDay\":3,\"goldAmount\":500}"))
            {
                // Shift+5 is pressed before travelling; the store then opens with tutorial 4028.
                game.Do("key LeftShift Alpha5");
                Travel(game, "LAW Store");
                Assert.Equal(4028, TutorialManagerTB.Instance.currentTutorialId);
                // The tutorial is dismissed first so the offers below can be clicked.
                game.Do("wait 3").Do("click GameCanvas/TutorialMessage(Clone)").Do("wait 1");

                const string Offer = "GameCanvas/LAWStore/Content/LawStoreUpgrade(Clone)";
                int gold = GameManagerTB.Instance.goldAmount;
                Assert.Equal(1304, GameHost.Resolve(Offer + "/Info").GetComponent<LawShopUpgradeInfo>().upgrade.Id);
                // The first offer, 1304, is not buyable yet; the second, 1305, costs 50.
                Assert.False(Buyable(Offer));
                game.Do("click " + Offer + "#2/Info/BuyButton").Do("wait 1");
                Assert.Equal(gold - 50, GameManagerTB.Instance.goldAmount);
                Assert.Contains(1305, GameManagerTB.Instance.ownedLawUpgrades);
                // Once owned, 1305's button is off.
                Assert.False(Buyable(Offer + "#2"));
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void HomeShowsItsUpgradesAQuestIsClaimedOnceAndTheTrackerShowsHearts()
        {
            using (TestGame game = Continue("{\"currentDay\":5,\"goldAmount\":100,\"ownedLawUpgrades\":[1301],\"ownedDIYUpgrades\":[1119,1120]}"))
            {
                const string Home = "GameCanvas/PlayerHome";
                Travel(game, "Home");
                game.Do("wait 3").Do("click GameCanvas/TutorialMessage(Clone)").Do("wait 1");
                string home = game.Show(Home);
                Assert.Contains("LawUpgrade1301", home);
                Assert.Contains("DIYUpgrade1120", home);
                // 1119 is not shown while 1120 is owned, though both are in the save.
                Assert.DoesNotContain("DIYUpgrade1119", home);
                Assert.NotNull(GameHost.Resolve(Home + "/CorkBoard/AlertQuestBoard"));

                // 6032 (law upgrade 1301) is done: the only claim button, moved to the top.
                game.Do("click " + Home + "/CorkBoard").Do("wait 1");
                game.Do("click " + Home + "/QuestBoardPanel(Clone)/Content/Quest(Clone)/ClaimButton").Do("wait 1");
                // The save sets no tickets, so after the claim the ticket count equals the quest's
                // reward.
                Assert.Equal(GameManagerTB.Instance.quests.GetQuestById(6032).RewardAmount, GameManagerTB.Instance.ticketAmount);
                Assert.Equal(new[] { 6032 }, GameManagerTB.Instance.completedQuests);
                Assert.DoesNotContain("ClaimButton", game.Show(Home + "/QuestBoardPanel(Clone)"));
                game.Do("click " + Home + "/QuestBoardPanel(Clone)/CloseButton").Do("wait 1");
                game.Do("click " + Home + "/CorkBoard").Do("wait 1");
                // Reopening the board still shows no claim button, so the quest is claimed once.
                Assert.DoesNotContain("ClaimButton", game.Show(Home + "/QuestBoardPanel(Clone)"));
                game.Do("click " + Home + "/QuestBoardPanel(Clone)/CloseButton").Do("wait 1");

                game.Do("key LeftShift Alpha6").Do("click " + Home + "/NPCRelationTrackerBoard").Do("wait 1");
                NPCRelationshipListElementInfo[] rows = GameHost.Resolve(Home + "/NPCRelationshipTrackingPanel(Clone)").GetComponentsInChildren<NPCRelationshipListElementInfo>();
                // Shift+6 fills every heart, and the tracker lists seven rows.
                Assert.Equal(7, rows.Length);
                Assert.All(rows, row => Assert.All(row.heartProgressChildren, heart => Assert.Equal("HeartFull", heart.sprite.name)));
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void TheMapsQuestBoardOpensBeforeTheHomesFirstVisit()
        {
            using (TestGame game = Continue("{\"currentDay\":2,\"goldAmount\":100}"))
            {
                game.Do("click GameCanvas/Beach(Scrollable)/MapButton").Do("wait 3");
                game.Do("click \"GameCanvas/Beach(Scrollable)/Map(Clone)/ScrollableParent/Quest Board\"").Do("wait 1");
                // Opened from the map before the home is visited, the board lists every quest.
                Assert.Equal(GameManagerTB.Instance.quests.quests.Count, GameHost.Resolve("GameCanvas/Beach(Scrollable)/Map(Clone)/QuestBoardPanel(Clone)").GetComponentsInChildren<QuestInfo>().Length);
                // Closed, the board leaves the map's places open to a click.
                game.Do("click GameCanvas/Beach(Scrollable)/Map(Clone)/QuestBoardPanel(Clone)/CloseButton").Do("wait 1");
                game.Do("click GameCanvas/Beach(Scrollable)/Map(Clone)/ScrollableParent/Workshop").Do("wait 3");
                // Workshop takes the player to the home scene, so the closed board left the map's
                // places clickable.
                Assert.Equal(GameManagerTB.Instance.homeParent, GameManagerTB.Instance.currentScene);
                game.AssertNoExceptions();
            }
        }
    }
}
