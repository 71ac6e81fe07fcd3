// P1 DIY store, P2 electronics store, P3 law store and P7 the player's home, through the host's scenes and input.
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ShopsTests
    {
        /// <summary>Continues a saved game (Game.json) in the full version or the demo.</summary>
        static TestGame Continue(string save, bool full = true)
        {
            TestGame game = new TestGame();
            File.WriteAllText(Path.Combine(game.DataDir, "Game.json"), save);
            game.Start();
            if (full) Application.SetVersionForTest("1.0.0");
            game.Do("click Menu/MainPanel/ContinueButton").Do("wait 2");
            return game;
        }

        /// <summary>Travels as the player does: the current place's map button (closing a completion popup the
        /// map may show first), then a place on the map.</summary>
        static void Travel(TestGame game, string place)
        {
            string map = "GameCanvas/" + GameManagerTB.Instance.currentScene.name + "/Map(Clone)";
            game.Do("click " + map.Replace("Map(Clone)", "MapButton")).Do("wait 3");
            foreach (Transform popup in GameObject.Find(map).transform)
                if (popup.name.EndsWith("Popup(Clone)")) game.Do("click " + map + "/" + popup.name + "/CloseButton").Do("wait 1");
            game.Do("click \"" + map + "/ScrollableParent/" + place + "\"").Do("wait 3");
        }

        static int[] DiyOffers()
        {
            return GameObject.Find("GameCanvas/DIYStore/Content").GetComponentsInChildren<DIYShopUpgradeInfo>().Select(info => info.upgrade.Id).ToArray();
        }

        [Fact]
        public void DiyStoreOffersEightUnownedWithoutHiddenTiersAndKeepsThemForTheDay()
        {
            using (TestGame game = Continue("{\"currentDay\":2,\"goldAmount\":100}"))
            {
                Travel(game, "Upgrade Shop");

                int[] offers = DiyOffers();
                Assert.Equal(8, offers.Distinct().Count());
                Assert.Empty(offers.Intersect(new[] { 1102, 1104, 1106, 1108, 1111, 1114, 1116, 1120, 1121 }));

                Travel(game, "Home");
                Travel(game, "Upgrade Shop");
                Assert.Equal(offers, DiyOffers());
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void DiyStoreShowsATierOnceTheOneBelowIsOwned()
        {
            using (TestGame game = Continue("{\"currentDay\":4,\"ownedDIYUpgrades\":[1101,1103,1104,1105,1107,1108,1109,1110,1112,1113,1115,1119]}"))
            {
                Travel(game, "Upgrade Shop");
                Assert.Equal(new[] { 1102, 1106, 1111, 1114, 1116, 1120 }, DiyOffers());
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void ElectronicsStoreOffersTheNextTierOnly()
        {
            using (TestGame game = Continue("{\"currentDay\":4,\"ownedElectronicsUpgrades\":[1201,1204,1207,1208]}"))
            {
                Travel(game, "Electronics Store");
                Assert.Equal(new[] { 1202, 1203, 1205, 1209, 1210 }, GameObject.Find("GameCanvas/ElectronicsStore/Content").GetComponentsInChildren<ElectronicsShopUpgradeInfo>().Select(info => info.upgrade.Id));
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void LawOffersStayGreyedUntilTheirPollutantsAndSignatures()
        {
            using (TestGame game = Continue("{\"currentDay\":6,\"goldAmount\":1000,\"pollutantsCleaned\":[2001,2002,2003,2004,2013,2014,2015,2016],\"signaturesCollected\":[\"Zoey\"]}"))
            {
                Travel(game, "LAW Store");
                LawShopUpgradeInfo[] offers = GameObject.Find("GameCanvas/LAWStore/Content").GetComponentsInChildren<LawShopUpgradeInfo>();
                Assert.Equal(new[] { 1301, 1302, 1303, 1304, 1305 }, offers.Select(o => o.upgrade.Id).ToArray());
                bool[] buyable = offers.Select(o => o.transform.GetChild(0).GetComponent<Button>().interactable).ToArray();
                Assert.Equal(new[] { true, false, false, false, true }, buyable);

                // Shift+8: seven signatures; back in the store the same day, 1304 can be bought.
                Travel(game, "Home");
                game.Do("key LeftShift Alpha8");
                Travel(game, "LAW Store");
                Assert.True(offers[3].transform.GetChild(0).GetComponent<Button>().interactable);
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void HomeShowsOnlyTheHighestOwnedLampTier()
        {
            using (TestGame game = Continue("{\"currentDay\":6,\"ownedDIYUpgrades\":[1119,1120,1121],\"ownedLawUpgrades\":[1302]}"))
            {
                Travel(game, "Home");
                string home = game.Show("GameCanvas/PlayerHome");
                Assert.Contains("DIYUpgrade1121", home);
                Assert.DoesNotContain("DIYUpgrade1120", home);
                Assert.DoesNotContain("DIYUpgrade1119", home);
                Assert.Contains("LawUpgrade1302", home);
                Assert.DoesNotContain("LawUpgrade1301", home);
                game.AssertNoExceptions();
            }
        }
    }
}
