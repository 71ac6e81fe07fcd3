// T1-T7, the stall: customers, haggling, sales and visitors, through the host's scene and input.
using System;
using System.IO;
using System.Linq;
using Spine.Unity;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Every test starts from a saved day 2 through AtTheStall, drives the stall with TestGame.Do
    /// commands, and reads the GameManagerTB, StoreManager and CustomerSpawner singletons directly.
    /// Checks such as customer == null use Unity's overloaded equality, which is true once the
    /// object has been destroyed after a wait.
    /// </summary>
    public class StoreTests
    {
        /// <summary>
        /// The id and price arrays are parallel: 101 sells for 8, 103 for 15, 104 for 4 and 106 for
        /// 14. T1 expects these six items in slots 1 to 6 in this order.
        /// </summary>
        const string Six = "\"itemsOnTheCounterIDs\":[101,102,103,104,106,107],\"itemsOnTheCounterPrices\":[8,10,15,4,14,6]";
        /// <summary>
        /// This is the Shop button on the map while the map hangs under the beach. T3 replaces
        /// Beach(Scrollable) with Store to reach the same button when the map is opened from the
        /// stall.
        /// </summary>
        const string Shop = "GameCanvas/Beach(Scrollable)/Map(Clone)/ScrollableParent/Shop";

        /// <summary>The save's other lists, as a saved day writes them (a list missing from the file loads as null).</summary>
        const string Lists = ",\"discoveredItems\":[],\"ownedDIYUpgrades\":[],\"itemsOnDryingSlots\":[],\"ownedElectronicsUpgrades\":[],\"pollutantsCleaned\":[],"
            + "\"ownedLawUpgrades\":[],\"completedQuests\":[],\"npcHeartLevels\":[],\"npcChatProgresses\":[],\"npcCompletionInfoList\":[],\"signaturesCollected\":[],\"seaShellsOnBoard\":[]";
        /// <summary>
        /// The counter holds two items, 101 at 8 and 103 at 15.
        /// </summary>
        const string Two = "\"itemsOnTheCounterIDs\":[101,103],\"itemsOnTheCounterPrices\":[8,15]";

        /// <summary>Continues a saved day 2 with 150 gold and the counter given, then goes to the stall. The setup
        /// changes the stall's scene values before it first opens.</summary>
        static TestGame AtTheStall(string save = Six, Action<CustomerSpawner> setup = null, bool steam = false, bool full = false)
        {
            // `save` is spliced into an object that already sets currentDay and goldAmount. It
            // must therefore be bare comma-separated members, and callers join extra members with
            // a leading comma.
            TestGame game = new TestGame();
            File.WriteAllText(Path.Combine(game.DataDir, "Game.json"), "{\"currentDay\":2,\"goldAmount\":150," + save + "}");
            // This must run before Start. The tests that call Achieved pass steam: true.
            if (steam) SteamStandIn.Enable();
            game.Start();
            // full sets the version after Start and before Continue. The visitor tests pass it.
            // T7_InTheDemo does not, and there the fourth customer stays a regular one.
            if (full) Application.SetVersionForTest("1.0.0");
            game.Do("click Menu/MainPanel/ContinueButton").Do("wait 2");
            // The spawner is fetched with includeInactive true, so setup can change it before the
            // stall first opens. That is how NobodyComes gets its initialDelay in place.
            setup?.Invoke(GameManagerTB.Instance.storeParent.GetComponentInChildren<CustomerSpawner>(true));
            // The game goes to the map, then the Shop, waiting after each click. It is returned
            // standing at the stall, and the caller owns its disposal.
            game.Do("click GameCanvas/Beach(Scrollable)/MapButton").Do("wait 3");
            game.Do("click " + Shop).Do("wait 3");
            return game;
        }

        /// <summary>No customer comes by itself: the test sends them with the spawner's own call.</summary>
        static void NobodyComes(CustomerSpawner spawner) { spawner.initialDelay = 1000f; }

        /// <summary>The spawner's call for the day's 4th customer, which in the full game is one of the visitors
        /// (75 %; the seed makes it so). Returns the visitor once its bubble shows.</summary>
        static GameObject Visit(TestGame game, string visitor)
        {
            CustomerSpawner spawner = CustomerSpawner.Instance;
            // The pool is narrowed to the one visitor asked for, so the spawner has no other
            // visitor to pick.
            spawner.whiteNPCPool = spawner.whiteNPCPool.Where(v => v.name == visitor).ToList();
            // Together with the quota of 4, this makes the next SpawnCustomer call the day's
            // fourth and last spawn.
            spawner.numOfCustomersSpawnedToday = 3;
            spawner.numOfCustomersToSpawnToday = 4;
            // A fixed seed makes the spawner's random draws repeat from run to run.
            UnityEngine.Random.InitState(1);
            spawner.SpawnCustomer();
            game.Do("wait 2");
            // Unity names instantiated copies with a (Clone) suffix. The message makes a missing
            // visitor fail here rather than as a null reference later.
            GameObject found = GameObject.Find(visitor + "(Clone)");
            Assert.True(found != null, visitor + " didn't come");
            return found;
        }

        /// <summary>
        /// Resetting the spawned count to 0 before each call keeps the spawn away from the fourth
        /// slot that Visit uses for visitors, so a regular Customer comes.
        /// </summary>
        static Customer NextCustomer(TestGame game)
        {
            CustomerSpawner.Instance.numOfCustomersSpawnedToday = 0;
            CustomerSpawner.Instance.SpawnCustomer();
            game.Do("wait 2");
            return UnityEngine.Object.FindObjectsByType<Customer>(FindObjectsSortMode.None).Last();
        }

        /// <summary>
        /// The path is built recursively from the root down, for example
        /// GameCanvas/Store/ItemSlots. This is the form that click, drag, Find and Show take.
        /// </summary>
        static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

        static string Animation(GameObject go)
        {
            // This reads track 0 of the first SkeletonGraphic under the object.
            return go.GetComponentInChildren<SkeletonGraphic>().AnimationState.GetCurrent(0).Animation.Name;
        }

        /// <summary>
        /// The call's return value and the out flag must both be true; a failed lookup reads as not
        /// achieved.
        /// </summary>
        static bool Achieved(string id) { return SteamUserStats.GetAchievement(id, out bool done) && done; }

        [Fact]
        public void T1_TheStallLaysOutTheCounterOnceADay()
        {
            using (TestGame game = AtTheStall())
            {
                string stall = game.Show("GameCanvas/Store");
                string[] names = { "Glass Bottle", "Rubber Duck", "Sunglasses", "Flip-Flop", "Toy Car", "Plastic Bucket" };
                for (int i = 0; i < 6; i++)
                    Assert.Contains("tooltip=\"" + names[i] + "\"", game.Show("GameCanvas/Store/ItemSlots/ItemSlot" + (i + 1) + "/BeachItem(Clone)"));
                // ItemSlot7 exists but holds nothing, since only six items were saved.
                Assert.Equal(0, game.Find("GameCanvas/Store/ItemSlots/ItemSlot7").transform.childCount);
                // The MapButton stays disabled while the stall's day runs. T3 and T6 expect it
                // enabled again once the day ends.
                Assert.Contains("MapButton sprite=MapButton [button, disabled]", stall);
                // The quota is 6 items less two, which gives 4.
                Assert.Equal(4, CustomerSpawner.Instance.numOfCustomersToSpawnToday);
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void TheQuotaIsTheItemsLessTwoAtLeastOnePlusTheWelcomeSignAndItsDisplayShows()
        {
            using (TestGame game = AtTheStall(Two + ",\"ownedDIYUpgrades\":[1101,1103]"))
            {
                // The quota is max(2 − 2, 1) = 1, plus one for owning 1103, which gives 2.
                Assert.Equal(2, CustomerSpawner.Instance.numOfCustomersToSpawnToday);
                // With these upgrades the counter's slots run up to ItemSlot9 and no further.
                Assert.NotNull(game.Find("GameCanvas/Store/ItemSlots/ItemSlot9"));
                Assert.Null(game.Find("GameCanvas/Store/ItemSlots/ItemSlot10"));
                Assert.Contains("Welcome Sign", game.Show("GameCanvas/Store/Upgrades/1103"));
                // Only owned upgrades get a display, so 1104 has none.
                Assert.Null(game.Find("GameCanvas/Store/Upgrades/1104"));

                game.Do("click GameCanvas/Store/Upgrades/1103");
                Assert.Equal("animation2", Animation(game.Find("GameCanvas/Store/Upgrades/1103")));
            }
        }

        [Fact]
        public void T2_ACustomerWalksInAndAsksForACounterItemAtItsPrice()
        {
            using (TestGame game = AtTheStall())
            {
                // NobodyComes is not used here, so a customer arrives by itself during these
                // waits.
                game.Do("wait 3");
                Customer customer = UnityEngine.Object.FindObjectOfType<Customer>();
                BeachItemInfo item = customer.itemToBuy.GetComponent<BeachItemInfo>();
                Assert.Contains(customer.itemToBuy, StoreManager.Instance.itemsOnTheCounter);
                Assert.True(item.isAsked);
                string order = game.Show(PathOf(customer.transform) + "/Order");
                // The order bubble shows the sprite named "Item" plus the item's id, along with
                // the item's own price.
                Assert.Contains("OrderImage sprite=Item" + item.id, order);
                Assert.Contains("PriceText text=\"" + item.price + "\"", order);
                Assert.True(customer.customerPatience.enabled);
            }
        }

        [Fact]
        public void AHotelOwnerAsksForTheDearestItemTheRecyclerForTheCheapestAndALawyerHasHalfThePatience()
        {
            string[] looks = { "HotelOwnerBad", "Recycle_Guy", "Lawyer" };
            // The look list is trimmed before the stall opens, and NobodyComes leaves only the
            // three NextCustomer calls. Single in Look fails unless each of the three looks came
            // exactly once.
            using (TestGame game = AtTheStall(Six, s => { NobodyComes(s); s.customerSprites.RemoveAll(sprite => !looks.Contains(sprite.name)); }))
            {
                for (int i = 0; i < 3; i++) NextCustomer(game);
                Customer[] customers = UnityEngine.Object.FindObjectsByType<Customer>(FindObjectsSortMode.None);
                Customer Look(string look) { return customers.Single(c => c.GetComponent<Image>().sprite.name == look); }
                // In Six the dearest price is 15, which is id 103, and the cheapest is 4, which is
                // id 104.
                Assert.Equal(103, Look("HotelOwnerBad").requestedItemId);
                Assert.Equal(104, Look("Recycle_Guy").requestedItemId);
                // The Lawyer gets 10 against the Recycle_Guy's 20, which is half.
                Assert.Equal(10f, Look("Lawyer").customerPatience.patience);
                Assert.Equal(20f, Look("Recycle_Guy").customerPatience.patience);
            }
        }

        [Fact]
        public void TheFancyDiscsRaiseTheOfferATenthEach()
        {
            // Each tuple gets its own game. Owning 1107 alone gives FancyDisc and a 1.1 factor.
            // Owning 1108 as well gives FancierDisc and 1.2.
            foreach ((string owned, string disc, float raise) in new[] { ("1107", "FancyDisc", 1.1f), ("1107,1108", "FancierDisc", 1.2f) })
                using (TestGame game = AtTheStall(Six + ",\"ownedDIYUpgrades\":[" + owned + "]"))
                {
                    Assert.Contains("ItemSlot1 sprite=" + disc, game.Show("GameCanvas/Store/ItemSlots"));
                    Customer customer = UnityEngine.Object.FindObjectOfType<Customer>();
                    // The int cast truncates, so a price of 15 at 1.1 is 16.5 and the expected
                    // offer is 16.
                    Assert.Equal((int)(customer.itemToBuy.GetComponent<BeachItemInfo>().price * raise), customer.priceOffered);
                }
        }

        [Fact]
        public void T4_AWonBidRaisesTheOfferRoundedUpAndTheNextChanceFallsByFive()
        {
            // The save already counts 49 successful haggles, so the one bid won here is what makes
            // ach31 read as achieved.
            using (TestGame game = AtTheStall(Six + ",\"totalNumOfSuccessfulHaggles\":49", steam: true))
            {
                game.Do("wait 1");
                Customer customer = UnityEngine.Object.FindObjectOfType<Customer>();
                // The chance is forced to 100 so the bid always wins.
                customer.bargainSuccessChance = 100;
                int offer = customer.priceOffered;
                string bid = PathOf(customer.transform) + "/Order/OrderContent/BidButton";
                // The 4-second wait lets the customer finish thinking, which is checked through
                // isThinking below.
                game.Do("click " + bid).Do("click " + bid).Do("wait 4");

                // The raise rounds up: an offer of 16 times 1.1 is 17.6, so the new offer is 18.
                Assert.Equal(Mathf.CeilToInt(offer * 1.1f), customer.priceOffered);
                Assert.Equal(customer.priceOffered.ToString(), customer.priceText.text);
                // After the win, the chance falls from the forced 100 to 95.
                Assert.Equal(95, customer.bargainSuccessChance);
                Assert.Equal(1, GameManagerTB.Instance.successfulBargainCountToday);
                Assert.True(Achieved("ach31"));
                Assert.False(customer.isThinking);
            }
        }

        [Fact]
        public void ALostBidCostsPatienceOrSendsTheCustomerAway()
        {
            using (TestGame game = AtTheStall())
            {
                game.Do("wait 1");
                Customer customer = UnityEngine.Object.FindObjectOfType<Customer>();
                // With both chances at 0, the bid always loses and the customer never leaves on
                // the spot.
                customer.bargainSuccessChance = 0;
                customer.instantLeaveChance = 0;
                string bid = PathOf(customer.transform) + "/Order/OrderContent/BidButton";
                game.Do("click " + bid).Do("wait 4");
                // The loss shows in patienceTimer, which the test expects between 5 and 7 after
                // the wait.
                Assert.InRange(customer.customerPatience.patienceTimer, 5f, 7f);
                Assert.False(customer == null || customer.isThinking);

                // Leaving is now certain. The look and item are captured first, because the
                // customer is destroyed after the second bid.
                customer.instantLeaveChance = 100;
                Sprite look = customer.GetComponent<Image>().sprite;
                BeachItemInfo item = customer.itemToBuy.GetComponent<BeachItemInfo>();
                game.Do("click " + bid).Do("wait 6");
                Assert.True(customer == null);
                Assert.False(item.isAsked);
                // The customer who left is dropped from currentCustomerSprites, and both lost bids
                // count for the day.
                Assert.DoesNotContain(look, GameManagerTB.Instance.currentCustomerSprites);
                Assert.Equal(2, GameManagerTB.Instance.unsuccessfulBargainCountToday);
            }
        }

        [Fact]
        public void T5_TheAskedItemDraggedOntoTheCustomerIsSoldAtTheOffer()
        {
            // The save already counts 49 items sold, so this one sale is what makes ach29 read as
            // achieved.
            using (TestGame game = AtTheStall(Six + ",\"totalNumOfItemsSold\":49", steam: true))
            {
                game.Do("wait 1");
                Customer customer = UnityEngine.Object.FindObjectOfType<Customer>();
                GameObject item = customer.itemToBuy;
                int id = item.GetComponent<BeachItemInfo>().id, gold = GameManagerTB.Instance.goldAmount;
                game.Do("drag " + PathOf(item.transform) + " " + PathOf(customer.transform)).Do("wait 0.2");
                // Within 0.2 seconds the stall shows "+ " followed by the offer.
                Assert.Contains("+ " + customer.priceOffered, game.Show("GameCanvas/Store"));
                game.Do("wait 2");

                Assert.Equal(gold + customer.priceOffered, GameManagerTB.Instance.goldAmount);
                Assert.True(Achieved("ach29"));
                Assert.True(item == null);
                Assert.DoesNotContain(id, GameManagerTB.Instance.itemsOnTheCounterIDs);
                // The price list and StoreManager's counter shrink from 6 to 5 in step with the id
                // list.
                Assert.Equal(5, GameManagerTB.Instance.itemsOnTheCounterPrices.Count);
                Assert.Equal(5, StoreManager.Instance.itemsOnTheCounter.Count);
                game.Do("wait 1");
                // The customer is gone one second after the sale.
                Assert.True(customer == null);
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void AnotherItemGoesBackAndAnEmptyDiscTakesIt()
        {
            using (TestGame game = AtTheStall())
            {
                game.Do("wait 1");
                Customer customer = UnityEngine.Object.FindObjectOfType<Customer>();
                // Any counter item whose id differs from the request will do.
                GameObject other = StoreManager.Instance.itemsOnTheCounter.First(i => i.GetComponent<BeachItemInfo>().id != customer.requestedItemId);
                Transform slot = other.transform.parent;
                // A wrong item dropped on the customer returns to its own slot, and no purchase
                // starts.
                game.Do("drag " + PathOf(other.transform) + " " + PathOf(customer.transform)).Do("wait 1");
                Assert.Same(slot, other.transform.parent);
                Assert.False(customer.isBuying);

                // Dropping it on the empty ItemSlot7 moves it there and empties its old slot.
                game.Do("drag " + PathOf(other.transform) + " GameCanvas/Store/ItemSlots/ItemSlot7").Do("wait 1");
                Assert.Equal("ItemSlot7", other.transform.parent.name);
                Assert.Equal(0, slot.childCount);
            }
        }

        [Fact]
        public void T6_SellingTheLastItemEndsTheStallDay()
        {
            // The counter holds a single item, so one sale empties it.
            using (TestGame game = AtTheStall("\"itemsOnTheCounterIDs\":[101],\"itemsOnTheCounterPrices\":[8]"))
            {
                game.Do("wait 1");
                Customer customer = UnityEngine.Object.FindObjectOfType<Customer>();
                game.Do("drag GameCanvas/Store/ItemSlots/ItemSlot1/BeachItem(Clone) " + PathOf(customer.transform)).Do("wait 1");

                Assert.Empty(GameManagerTB.Instance.itemsOnTheCounterIDs);
                Assert.NotNull(game.Find("GameCanvas/Store/EndOfDayPanel(Clone)"));
                // The end-of-day panel appears, and the MapButton is enabled again.
                Assert.Contains("MapButton sprite=MapButton [button]", game.Show("GameCanvas/Store/MapButton"));
            }
        }

        [Fact]
        public void T3_OutOfPatienceTheCustomerFreesTheItemAndTheLastOneEndsTheDay()
        {
            // Without the Welcome Sign the quota is max(2 − 2, 1) = 1, so this customer leaving is
            // the day's last.
            using (TestGame game = AtTheStall(Two))
            {
                game.Do("wait 1");
                Customer customer = UnityEngine.Object.FindObjectOfType<Customer>();
                BeachItemInfo item = customer.itemToBuy.GetComponent<BeachItemInfo>();
                Assert.Null(game.Find("GameCanvas/Store/EndOfDayPanel(Clone)"));
                // The 25-second wait outlasts the customer's patience.
                game.Do("wait 25");

                Assert.True(customer == null);
                Assert.False(item.isAsked);
                Assert.Contains("EndOfDayPanel(Clone) sprite=EndOfDayPanel", game.Show("GameCanvas/Store"));
                Assert.Contains("MapButton sprite=MapButton [button]", game.Show("GameCanvas/Store/MapButton"));
                game.Do("click GameCanvas/Store/EndOfDayPanel(Clone)/CloseButton").Do("wait 1");
                Assert.Null(game.Find("GameCanvas/Store/EndOfDayPanel(Clone)"));

                // The stall is set up once a day: the map's Shop refuses a second time.
                game.Do("click GameCanvas/Store/MapButton").Do("wait 3").Do("click " + Shop.Replace("Beach(Scrollable)", "Store")).Do("wait 3");
                // The refusal shows as a message under the map, and no scene transition is left in
                // progress.
                Assert.NotNull(game.Find("GameCanvas/Store/Map(Clone)/YouHaveAlreadySetUpStallMessage(Clone)"));
                Assert.False(GameManagerTB.Instance.isSceneTransitionInProgress);
            }
        }

        [Fact]
        public void T7_InTheDemoTheFourthCustomerIsARegularOne()
        {
            using (TestGame game = AtTheStall(Six, NobodyComes))
            {
                // Only the spawned count is set. The quota stays 4 and full is not passed, so this
                // spawn is the day's fourth in the demo.
                CustomerSpawner.Instance.numOfCustomersSpawnedToday = 3;
                CustomerSpawner.Instance.SpawnCustomer();
                game.Do("wait 2");
                Assert.Single(UnityEngine.Object.FindObjectsByType<Customer>(FindObjectsSortMode.None));
                // None of the four visitor objects may exist.
                Assert.Null(GameObject.Find("HomelessGuy(Clone)") ?? GameObject.Find("IceCreamGuy(Clone)") ?? GameObject.Find("AnnoyingGuitarGuy(Clone)") ?? GameObject.Find("ThiefRaccoons(Clone)"));
            }
        }

        [Fact]
        public void T7_TheHomelessGuyTakesADonationWhenItCanBePaid()
        {
            // The positional arguments are NobodyComes, steam and full. Nine donations are already
            // saved, so the one made here is what makes ach55 read as achieved.
            using (TestGame game = AtTheStall(Six + ",\"totalNumOfDonationsMadeHomelessGuy\":9", NobodyComes, true, true))
            {
                // With no gold, DonateButton is disabled, and RejectButton sends him off.
                GameManagerTB.Instance.goldAmount = 0;
                GameObject guy = Visit(game, "HomelessGuy");
                string path = PathOf(guy.transform) + "/Order/OrderContent/";
                Assert.Contains("DonateButton sprite=DonateButton [button, disabled]", game.Show(path + "DonateButton"));
                game.Do("click " + path + "RejectButton").Do("wait 3");
                Assert.True(guy == null);

                GameManagerTB.Instance.goldAmount = 150;
                guy = Visit(game, "HomelessGuy");
                path = PathOf(guy.transform) + "/Order/OrderContent/";
                // The asked amount is read from his price text and expected between 1 and 5.
                int asked = int.Parse(guy.GetComponent<HomelessGuy>().priceText.text);
                Assert.InRange(asked, 1, 5);
                Assert.False(Achieved("ach55"));
                // Two clicks on DonateButton take the asked gold only once, from 150.
                game.Do("click " + path + "DonateButton").Do("click " + path + "DonateButton");
                Assert.Equal(150 - asked, GameManagerTB.Instance.goldAmount);
                Assert.True(Achieved("ach55"));
                game.Do("wait 3");
                Assert.True(guy == null);
            }
        }

        [Fact]
        public void T7_AnIceCreamCrateSetsTheDaysEffectForTheNextCustomers()
        {
            using (TestGame game = AtTheStall(Six, NobodyComes, full: true))
            {
                GameObject guy = Visit(game, "IceCreamGuy");
                Transform crates = guy.transform.Find("IceCreams");
                // Exactly two of the crates under IceCreams are active.
                Assert.Equal(2, crates.Cast<Transform>().Count(c => c.gameObject.activeSelf));
                Transform crate = crates.Cast<Transform>().First(c => c.gameObject.activeSelf);
                game.Do("click " + PathOf(crate));
                // The effect is the crate's name with "IceCream" removed, so a crate named
                // IceCreamPatience sets Patience.
                Assert.Equal(crate.name.Replace("IceCream", ""), StoreManager.Instance.icecreamEffectOfTheDay);
                game.Do("wait 3");
                Assert.True(guy == null);

                Customer customer = NextCustomer(game);
                switch (StoreManager.Instance.icecreamEffectOfTheDay)
                {
                    // Patience gives a regular customer 40 instead of 20, and a Lawyer 20 instead
                    // of 10. BargainChance expects 37. Any other effect expects a
                    // priceIncreasePercentage of 15.
                    case "Patience": Assert.Equal(customer.GetComponent<Image>().sprite.name == "Lawyer" ? 20f : 40f, customer.customerPatience.patience); break;
                    case "BargainChance": Assert.Equal(37, customer.bargainSuccessChance); break;
                    default: Assert.Equal(15, customer.priceIncreasePercentage); break;
                }
            }
        }

        [Fact]
        public void T7_TheGuitarGuyDrainsPatienceFasterUntilThreeClicksSendHimOff()
        {
            using (TestGame game = AtTheStall(Six, NobodyComes, full: true))
            {
                GameObject guy = Visit(game, "AnnoyingGuitarGuy");
                // The guitar guy's arrival starts yaBuGeceGel.
                Assert.True(GameManagerTB.Instance.yaBuGeceGel.isPlaying);
                Customer customer = NextCustomer(game);
                float before = customer.customerPatience.patienceTimer;
                game.Do("wait 2");
                // While he plays, patienceTimer gains about 3 in 2 seconds.
                Assert.InRange(customer.customerPatience.patienceTimer - before, 2.9f, 3.1f);

                string path = PathOf(guy.transform);
                // Three clicks a second apart send him off.
                game.Do("click " + path).Do("wait 1").Do("click " + path).Do("wait 1").Do("click " + path).Do("wait 3");
                Assert.True(guy == null);
                Assert.False(GameManagerTB.Instance.yaBuGeceGel.isPlaying);
                before = customer.customerPatience.patienceTimer;
                game.Do("wait 2");
                // Once he is gone, the timer gains about 2 in 2 seconds, one per second.
                Assert.InRange(customer.customerPatience.patienceTimer - before, 1.9f, 2.1f);
            }
        }

        [Fact]
        public void T7_RaccoonsLeaveAfterThreeSmacksOrStealACounterItem()
        {
            // Lists is appended so the next-day save below finds none of the saved lists null.
            using (TestGame game = AtTheStall(Six + Lists, NobodyComes, full: true))
            {
                GameObject raccoons = Visit(game, "ThiefRaccoons");
                string path = PathOf(raccoons.transform);
                // Three clicks 1.2 seconds apart drive the raccoons off before they take anything,
                // so the counter keeps all 6.
                game.Do("click " + path).Do("wait 1.2").Do("click " + path).Do("wait 1.2").Do("click " + path).Do("wait 1");
                Assert.True(raccoons == null);
                Assert.Equal(6, StoreManager.Instance.itemsOnTheCounter.Count);

                raccoons = Visit(game, "ThiefRaccoons");
                // Left alone for 17 seconds, they take one item.
                game.Do("wait 17");
                Assert.True(raccoons == null);
                Assert.Equal(5, StoreManager.Instance.itemsOnTheCounter.Count(i => i != null));
                // The five items left must match GameManagerTB's ids and prices in the same order.
                Assert.Equal(StoreManager.Instance.itemsOnTheCounter.Select(i => i.GetComponent<BeachItemInfo>().id), GameManagerTB.Instance.itemsOnTheCounterIDs);
                Assert.Equal(StoreManager.Instance.itemsOnTheCounter.Select(i => i.GetComponent<BeachItemInfo>().price), GameManagerTB.Instance.itemsOnTheCounterPrices);

                // The next day on the beach saves the counter as the thief left it.
                int[] ids = GameManagerTB.Instance.itemsOnTheCounterIDs.ToArray();
                // A transition to the beach with isProceedingToNextDay set writes Game.json for
                // day 3.
                GameManagerTB.Instance.SceneTransition(GameManagerTB.Instance.currentScene, GameManagerTB.Instance.beachParent);
                GameManagerTB.Instance.isProceedingToNextDay = true;
                game.Do("wait 4");
                string saved = File.ReadAllText(Path.Combine(game.DataDir, "Game.json"));
                Assert.Contains("\"itemsOnTheCounterIDs\":[" + string.Join(",", ids) + "]", saved);
                Assert.Contains("\"currentDay\":3", saved);
            }
        }

        [Fact]
        public void T7_TheCrabPaysOnceWhenCaught()
        {
            // steam is passed positionally here, after NobodyComes.
            using (TestGame game = AtTheStall(Six, NobodyComes, true))
            {
                // The crab appears about 2.2 seconds after the event starts, dancing.
                RandomEventManager.Instance.StartRandomEvent();
                game.Do("wait 2.2");
                GameObject crab = GameObject.Find("Crab(Clone)");
                Assert.Equal("dancing", Animation(crab));
                Assert.False(Achieved("ach47"));
                int gold = GameManagerTB.Instance.goldAmount;
                // Two clicks on the crab pay 25 once and make ach47 read as achieved.
                game.Do("click " + PathOf(crab.transform)).Do("click " + PathOf(crab.transform));
                Assert.Equal(gold + 25, GameManagerTB.Instance.goldAmount);
                Assert.True(Achieved("ach47"));
                game.Do("wait 6");
                // The crab is gone 6 seconds later.
                Assert.Null(GameObject.Find("Crab(Clone)"));

                // With 1118 owned, the next crab pays 50, bringing gold to 75 more than before the
                // first crab.
                GameManagerTB.Instance.ownedDIYUpgrades.Add(1118);
                RandomEventManager.Instance.StartRandomEvent();
                game.Do("wait 1").Do("click " + PathOf(GameObject.Find("Crab(Clone)").transform));
                Assert.Equal(gold + 75, GameManagerTB.Instance.goldAmount);
            }
        }
    }
}
