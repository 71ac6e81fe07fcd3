// P4 (hospital), P5 (junk store) and P6 (town square), through the host's scenes and input, from a new or a
// continued game.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class PlacesTests
    {
        /// <summary>
        /// The beach scene's path; the map is built under it, and Travel builds every path from it.
        /// </summary>
        const string Beach = "GameCanvas/Beach(Scrollable)";

        /// <summary>A game continued from this Game.json (full version when asked), on the beach.</summary>
        static TestGame Continue(string save, bool full)
        {
            TestGame game = new TestGame();
            // Written before Start, so the Continue button has this save to load.
            File.WriteAllText(Path.Combine(game.DataDir, "Game.json"), save);
            game.Start();
            // Set after Start and before the Continue click, so the continued game is the full
            // version when asked.
            if (full) Application.SetVersionForTest("1.0");
            game.Do("click Menu/MainPanel/ContinueButton").Do("wait 2");
            return game;
        }

        /// <summary>
        /// Works only from the beach: it opens the beach's map, closes any popups, scrolls right
        /// three times, clicks the place and waits three seconds for that place to load.
        /// </summary>
        static void Travel(TestGame game, string place)
        {
            // The map's popups (an island cleaned, the town square open) closed, its right end (the hospital, the town
            // square) is in view once scrolled.
            game.Do("click " + Beach + "/MapButton").Do("wait 3");
            Transform map = game.Find(Beach + "/Map(Clone)").transform;
            // The map's last child counts as an open popup as long as it has a CloseButton.
            for (Transform popup = map.GetChild(map.childCount - 1); popup.Find("CloseButton") != null; popup = map.GetChild(map.childCount - 1))
            {
                game.Do("click " + Beach + "/Map(Clone)/" + popup.name + "/CloseButton").Do("wait 1");
                if (popup != null) break;
            }
            // Three right-arrow clicks bring the right end of the map into view, one scroll step
            // per click.
            for (int i = 0; i < 3; i++) game.Do("click " + Beach + "/Map(Clone)/RightArrowButton").Do("wait 1");
            // The place name is quoted because names such as "Recycle Bin" contain spaces.
            game.Do("click \"" + Beach + "/Map(Clone)/ScrollableParent/" + place + "\"").Do("wait 3");
        }

        /// <summary>
        /// Clicks through the host's pointer at the object's screen point, as a player would,
        /// instead of using a path command.
        /// </summary>
        static void Click(TestGame game, GameObject go) { Pointer.Click(game.Host, go); }

        /// <summary>
        /// Passed to drags that hold no key.
        /// </summary>
        static readonly List<KeyCode> NoKeys = new List<KeyCode>();

        /// <summary>
        /// True when the button accepts clicks.
        /// </summary>
        static bool On(GameObject button) { return button.GetComponent<Button>().interactable; }

        /// <summary>
        /// The nurse greeting blocks donations until it is clicked away; the cheapest card then
        /// takes one donation for one ticket, a second click on it costs nothing more, and a card
        /// dearer than the gold left stays off.
        /// </summary>
        [Fact]
        public void HospitalNurseGreetsThenACardTakesOneDonationForATicketAndADearerCardStaysOff()
        {
            using (TestGame game = Continue("{\"currentDay\":2,\"goldAmount\":95,\"didVisitHospital\":true}", true))
            {
                game.Do("key LeftShift Alpha5");
                Travel(game, "Hospital");

                AnimalCareUnitInfo[] cards = Object.FindObjectsByType<AnimalCareUnitInfo>(FindObjectsSortMode.None);
                // The donations (40, 70, 90, 150) and the gold (95 and the tide's few) leave a dearer card after the cheapest.
                AnimalCareUnitInfo cheap = cards.OrderBy(c => c.animal.Donation).First();
                GameObject greeting = game.Find("GameCanvas/Hospital/NurseGreetingMessage(Clone)");
                // While the greeting shows, even the cheapest card's button is not interactable.
                Assert.False(On(cheap.transform.Find("DonationButton").gameObject));
                game.Do("wait 2");
                Click(game, greeting);
                game.Do("wait 1");
                // Unity's == reports a destroyed object as null, so this passes once the click has
                // destroyed the greeting.
                Assert.True(greeting == null);

                int tickets = GameManagerTB.Instance.ticketAmount, gold = GameManagerTB.Instance.goldAmount;
                Click(game, cheap.transform.Find("DonationButton").gameObject);
                game.Do("wait 1");
                // The repeated click must not charge again: gold falls by a single donation.
                Click(game, cheap.transform.Find("DonationButton").gameObject);
                // Picks a card that costs more than the gold left after the donation, other than
                // the card just paid.
                AnimalCareUnitInfo dear = cards.First(c => c.animal.Donation > GameManagerTB.Instance.goldAmount && c != cheap);
                Click(game, dear.transform.Find("DonationButton").gameObject);
                game.Do("wait 1");

                Assert.Equal(gold - cheap.animal.Donation, GameManagerTB.Instance.goldAmount);
                Assert.Equal(tickets + 1, GameManagerTB.Instance.ticketAmount);
                Assert.False(On(cheap.transform.Find("DonationButton").gameObject));
                Assert.False(On(dear.transform.Find("DonationButton").gameObject));
                game.AssertNoExceptions();
            }
        }

        /// <summary>
        /// The greeting names today's category and Escape closes it; after the LeftShift+F cheat,
        /// an item dropped into its own bin lights green and is counted, and one dropped into
        /// another bin lights red and is not.
        /// </summary>
        [Fact]
        public void JunkStoreGreetingNamesTheCategoryAndTheRightBinCountsTheItemTheWrongOneNot()
        {
            using (TestGame game = Continue("{\"currentDay\":2,\"goldAmount\":100}", false))
            {
                Travel(game, "Recycle Bin");
                TMP_Text greeting = game.Find("GameCanvas/JunkStore/JunkmanGreetingMessage(Clone)/Text").GetComponent<TMP_Text>();
                Assert.Contains(JunkStoreManager.Instance.selectedCategory, greeting.text);
                game.Do("wait 2").Do("key Escape").Do("wait 1");
                Assert.Null(game.Find("GameCanvas/JunkStore/JunkmanGreetingMessage(Clone)"));

                game.Do("key LeftShift F").Do("wait 0.5");
                BeachItemInfo[] items = JunkStoreManager.Instance.spawnPointsParent.GetComponentsInChildren<BeachItemInfo>();
                BeachItemInfo right = items[0], wrong = items[1];
                // The right bin is found by name: an item whose first recycle type is T goes to
                // "TBin".
                RecyclingBinTB rightBin = game.Find("GameCanvas/JunkStore/" + right.item.RecycleType[0] + "Bin").GetComponent<RecyclingBinTB>();
                // A wrong bin is any bin whose tag is not among the item's recycle types.
                RecyclingBinTB wrongBin = JunkStoreManager.Instance.recyclingBins.First(b => !wrong.item.RecycleType.Contains(b.tag)).GetComponent<RecyclingBinTB>();

                int recycled = GameManagerTB.Instance.totalNumOfItemsRecycled;
                Pointer.Drag(game.Host, right.gameObject, rightBin.gameObject, 0, NoKeys);
                // The wait gives the bin time to set its LED and count before the checks.
                game.Do("wait 0.7");
                Assert.Same(rightBin.greenLED, rightBin.ledIndicator.sprite);
                Assert.Equal(recycled + 1, GameManagerTB.Instance.totalNumOfItemsRecycled);

                Pointer.Drag(game.Host, wrong.gameObject, wrongBin.gameObject, 0, NoKeys);
                game.Do("wait 0.7");
                Assert.Same(wrongBin.redLED, wrongBin.ledIndicator.sprite);
                Assert.Equal(recycled + 1, GameManagerTB.Instance.totalNumOfItemsRecycled);
                game.AssertNoExceptions();
            }
        }

        /// <summary>
        /// In the tutorial, the map button is off from arrival and stays off while any item is
        /// left; after the last one is sorted it is on, fully opaque, with one arrow under its
        /// spawn point.
        /// </summary>
        [Fact]
        public void JunkStoreTutorialVisitEndsWithTheMapButtonBackOnceItsItemsAreSorted()
        {
            // The tutorial's map, past the workshop and the stall: the junk store is next.
            using (TestGame game = Continue("{\"currentDay\":2,\"didOpenMap\":true,\"didVisitHome\":true,\"didShowStallTutorial\":true,\"didVisitStall\":true}", false))
            {
                // Tutorials on, as a new game with the setting on leaves them.
                GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().enabled = true;
                Travel(game, "Recycle Bin");
                GameObject mapButton = JunkStoreManager.Instance.mapButton;
                Assert.False(On(mapButton));
                // The tutorial visit shows no junkman greeting.
                Assert.Null(game.Find("GameCanvas/JunkStore/JunkmanGreetingMessage(Clone)"));
                game.Do("wait 1").Do("key Escape").Do("wait 1");

                foreach (BeachItemInfo item in JunkStoreManager.Instance.spawnPointsParent.GetComponentsInChildren<BeachItemInfo>())
                {
                    // The button is checked before every drag, so it has to stay off until the
                    // last item is sorted.
                    Assert.False(On(mapButton));
                    Pointer.Drag(game.Host, item.gameObject, game.Find("GameCanvas/JunkStore/" + item.item.RecycleType[0] + "Bin"), 0, NoKeys);
                    game.Do("wait 1");
                }

                Assert.True(On(mapButton));
                Assert.Equal(1f, mapButton.GetComponent<CanvasGroup>().alpha);
                Assert.Equal(1, GameManagerTB.Instance.arrowSpawnPointMapButtonJunkStore.childCount);
                game.AssertNoExceptions();
            }
        }

        /// <summary>
        /// Day 10 with every heart at 6: a chat shows the NPC's line and sets its progress to 1,
        /// and a good answer lifts the heart to 7 with the max-heart popup; a second chat the same
        /// day opens nothing.
        /// </summary>
        [Fact]
        public void TownSquareChatsGoodAnswerRaisesTheHeartOnceADayAndTheSeventhBringsTheReward()
        {
            using (TestGame game = Continue("{\"currentDay\":10,\"goldAmount\":100,\"npcHeartLevels\":[6,6,6,6,6,6,6]}", true))
            {
                Travel(game, "TownSquare");
                // Each of the two drink spawn lists must hold exactly one drink in total.
                Assert.Equal(1, TownSquareManager.Instance.drinkSpawnPoints1.Sum(p => p.childCount));
                Assert.Equal(1, TownSquareManager.Instance.drinkSpawnPoints2.Sum(p => p.childCount));
                TownSquareNPCInfo npc = game.Find("GameCanvas/TownSquare/NPCSpawnPoint1/TownSquareNPC(Clone)").GetComponent<TownSquareNPCInfo>();
                Assert.NotNull(game.Find("GameCanvas/TownSquare/NPCSpawnPoint2/TownSquareNPC(Clone)"));
                int id = npc.npc.Id;
                // The expected text is the first line in the list with this NPC's id.
                TownSquareLine line = GameManagerTB.Instance.townSquareLineList.townSquareLines.First(l => l.NPCId == id);

                game.Do("click GameCanvas/TownSquare/NPCSpawnPoint1/TownSquareNPC(Clone)/ChatButton").Do("wait 1");
                const string Chat = "GameCanvas/TownSquare/TownSquareNPCChatMessage(Clone)";
                Assert.Equal(line.Line, game.Find(Chat + "/Box/NPCMessageText").GetComponent<TMP_Text>().text);
                // npcChatProgresses and npcHeartLevels are both indexed by the NPC's id.
                Assert.Equal(1, GameManagerTB.Instance.npcChatProgresses[id]);
                // Clicking Skipper leaves the chat open, so its answer buttons can appear.
                game.Do("click " + Chat + "/Skipper").Do("wait 1");
                Assert.NotNull(game.Find(Chat));
                game.Do("wait 1").Do("click " + Chat + "/ChatResponses/GoodResponseButton").Do("wait 1");

                Assert.Null(game.Find(Chat));
                Assert.Equal(7, GameManagerTB.Instance.npcHeartLevels[id]);
                Assert.NotNull(game.Find("GameCanvas/TownSquare/MaxHeartLevelPopup(Clone)"));
                game.Do("click GameCanvas/TownSquare/MaxHeartLevelPopup(Clone)/MaxHeartLevelPanel/AcceptButton").Do("wait 1");
                Assert.Null(game.Find("GameCanvas/TownSquare/MaxHeartLevelPopup(Clone)"));
                game.Do("click GameCanvas/TownSquare/NPCSpawnPoint1/TownSquareNPC(Clone)/ChatButton").Do("wait 1");
                Assert.Null(game.Find(Chat));
                Assert.Equal(1, GameManagerTB.Instance.npcChatProgresses[id]);
                game.AssertNoExceptions();
            }
        }
    

        /// <summary>
        /// The NPC at spawn point 1 must be id 9001; its good answer gives ten tickets, 3 + 10 =
        /// 13, shown in place as "+ 10".
        /// </summary>
        [Fact]
        public void TownSquareZoeysSeventhHeartShowsTheTicketsItGives()
        {
            using (TestGame game = Continue("{\"currentDay\":10,\"ticketAmount\":3,\"npcHeartLevels\":[6,7,7,7,7,7,7]}", true))
            {
                Travel(game, "TownSquare");
                const string Chat = "GameCanvas/TownSquare/TownSquareNPCChatMessage(Clone)";
                Assert.Equal(9001, game.Find("GameCanvas/TownSquare/NPCSpawnPoint1/TownSquareNPC(Clone)").GetComponent<TownSquareNPCInfo>().npc.Id);
                game.Do("click GameCanvas/TownSquare/NPCSpawnPoint1/TownSquareNPC(Clone)/ChatButton").Do("wait 1").Do("click " + Chat + "/Skipper");
                game.Do("wait 2").Do("click " + Chat + "/ChatResponses/GoodResponseButton").Do("wait 0.5");

                Assert.Equal(13, GameManagerTB.Instance.ticketAmount);
                // The indicator's first child holds the text.
                Assert.Equal("+ 10", game.Find("GameCanvas/TownSquare/TicketChangeIndicatorInPlace(Clone)").transform.GetChild(0).GetComponent<TMP_Text>().text);
                game.AssertNoExceptions();
            }
        }

        /// <summary>
        /// At seven hearts the NPC has no chat button; its heart button gives one ticket, 3 to 4,
        /// and IncreaseHeartLevel(1) leaves the level at 7.
        /// </summary>
        [Fact]
        public void TownSquareAtSevenHeartsTheHeartButtonGivesATicketAndTheHeartStaysAtSeven()
        {
            using (TestGame game = Continue("{\"currentDay\":10,\"ticketAmount\":3,\"npcHeartLevels\":[7,7,7,7,7,7,7]}", true))
            {
                Travel(game, "TownSquare");
                const string Npc = "GameCanvas/TownSquare/NPCSpawnPoint2/TownSquareNPC(Clone)";
                Assert.Null(game.Find(Npc + "/ChatButton"));
                int id = game.Find(Npc).GetComponent<TownSquareNPCInfo>().npc.Id;

                // The 2.5-second wait lets the heart button's message appear before Skipper is
                // clicked.
                game.Do("click " + Npc + "/HeartButton").Do("wait 2.5");
                game.Do("click GameCanvas/TownSquare/TownSquareNPCChatMessage(Clone)/Skipper").Do("wait 1");
                Assert.Null(game.Find("GameCanvas/TownSquare/TownSquareNPCChatMessage(Clone)"));
                Assert.Equal(4, GameManagerTB.Instance.ticketAmount);

                game.Find(Npc).GetComponent<TownSquareNPCInfo>().IncreaseHeartLevel(1);
                Assert.Equal(7, GameManagerTB.Instance.npcHeartLevels[id]);
                game.AssertNoExceptions();
            }
        }
    

        /// <summary>
        /// An item marked sentFromWorkshop survives the next day's restock once, on day 3, and is
        /// gone by day 4.
        /// </summary>
        [Fact]
        public void JunkStoreRestockKeepsAnItemSentFromTheWorkshopForOneMoreDayOnly()
        {
            using (TestGame game = Continue("{\"currentDay\":2,\"goldAmount\":100}", false))
            {
                Travel(game, "Recycle Bin");
                game.Do("key LeftShift F").Do("wait 0.5");
                BeachItemInfo[] items = JunkStoreManager.Instance.spawnPointsParent.GetComponentsInChildren<BeachItemInfo>();
                items[0].sentFromWorkshop = true;

                // Each pass goes back to the beach, confirms the next day, and travels to the
                // store again.
                for (int day = 3; day <= 4; day++)
                {
                    // The map keeps its scroll: back to its left end, where the beach is.
                    game.Do("click GameCanvas/JunkStore/MapButton").Do("wait 3");
                    // Three left-arrow clicks undo Travel's three right-arrow clicks, bringing the
                    // beach back into view.
                    for (int i = 0; i < 3; i++) game.Do("click GameCanvas/JunkStore/Map(Clone)/LeftArrowButton").Do("wait 1");
                    game.Do("click GameCanvas/JunkStore/Map(Clone)/ScrollableParent/Beach").Do("wait 1");
                    game.Do("click GameCanvas/JunkStore/Map(Clone)/NewDayWarningPanel(Clone)/Panel/MapConfirmButton").Do("wait 4");
                    Assert.Equal(day, GameManagerTB.Instance.day);
                    Travel(game, "Recycle Bin");
                    BeachItemInfo[] left = JunkStoreManager.Instance.spawnPointsParent.GetComponentsInChildren<BeachItemInfo>();
                    // Assert.Equal compares the arrays element by element: on day 3 exactly the
                    // marked item remains, and on day 4 none do.
                    Assert.Equal(day == 3 ? new[] { items[0] } : new BeachItemInfo[0], left);
                    // Unity's == treats a destroyed item as null, so this passes whether the item
                    // was destroyed or kept with its flag cleared.
                    Assert.False(items[0] != null && items[0].sentFromWorkshop);
                }
            }
        }

        /// <summary>
        /// After the day changes and six collected items are added, the restock must leave exactly
        /// one item on each spawn point.
        /// </summary>
        [Fact]
        public void JunkStoreRestockPutsEachNewItemOnAPointOfItsOwn()
        {
            using (TestGame game = Continue("{\"currentDay\":2,\"goldAmount\":100}", false))
            {
                Travel(game, "Recycle Bin");
                game.Do("key LeftShift F").Do("wait 0.5");
                game.Do("click GameCanvas/JunkStore/MapButton").Do("wait 3");
                for (int i = 0; i < 3; i++) game.Do("click GameCanvas/JunkStore/Map(Clone)/LeftArrowButton").Do("wait 1");
                game.Do("click GameCanvas/JunkStore/Map(Clone)/ScrollableParent/Beach").Do("wait 1");
                game.Do("click GameCanvas/JunkStore/Map(Clone)/NewDayWarningPanel(Clone)/Panel/MapConfirmButton").Do("wait 4");
                // The new day's trash, six items as the beach's trash bin takes them, for yesterday's full stock.
                GameManagerTB.Instance.trashItemsCollectedFromBeach.AddRange(Enumerable.Repeat(107, 6));
                // Travel comes after the items are added, so the visit finds them in the restock.
                Travel(game, "Recycle Bin");

                // Assert.All checks every point, so either an empty point or one holding two items
                // fails.
                Assert.All(JunkStoreManager.Instance.spawnPoints, point => Assert.Equal(1, point.childCount));
                game.AssertNoExceptions();
            }
        }
    }
}
