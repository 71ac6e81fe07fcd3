// The stall of the "Game" scene, "Store", as its scene file would hold it: the display discs (ItemSlots) on the
// counter, the owned DIY upgrades on show, the customers' spawn points (CustomerSpawner) with the customer and
// visitor prefabs, the walk-by crab (RandomEventManager), the map button and the HUD. StoreManager's fields
// point at these; the place is reached by the map's "Shop" (GameManagerTB.storeParent).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using TMPro;
using static Host.Builder;

namespace Host
{
    public class GameStore
    {
        public GameObject Root;
        public GameObject DisplayLastTutorialButton;

        /// <summary>The visitors' sounds the scripts find under "Audio" by name, and the raccoons' smacks.</summary>
        public static readonly string[] Sounds = { "BalloonSekme1", "BalloonSekme2", "WaterBalloonPop", "Smack1", "Smack2" };

        /// <summary>The customers' looks, as Customer.Start reads their names.</summary>
        static readonly string[] s_Customers =
        {
            "Boy_1", "Chill_Guy", "Grumpy_Girl", "Hippie_Girl", "Lawyer", "Serene_Man", "Sporty_Boy", "Strawberry_Girl",
            "Teenager", "DIY_Aunt", "Electronic_Guy", "FairGirl", "HotelOwnerBad", "Recycle_Guy", "Nurse_Town",
            "Hawaiian_Boy", "Hawaiian_Girl",
        };

        /// <summary>The DIY upgrades shown at the stall, each named after its id.</summary>
        static readonly int[] s_Upgrades = { 1103, 1104, 1105, 1106, 1110, 1111, 1113, 1114, 1115, 1116 };

        const int SlotCount = 11;

        public static GameStore Build(Transform canvas, Dictionary<string, AudioSource> sounds)
        {
            GameStore result = new GameStore();
            GameObject root = UI("Store", canvas, 0, 0, 1920, 1080);
            result.Root = root;
            // StoreManager goes on the root first, so the loops below can append to its upgrades
            // and itemSlots lists as each object is made. Both lists therefore follow build order:
            // s_Upgrades order for the displays and slot index for the discs.
            StoreManager store = root.Add<StoreManager>();
            // The full-screen stall picture has raycastTarget off, so it never catches pointer
            // events meant for the discs, displays and visitors drawn over it.
            UI("Background", root.transform, 0, 0, 1920, 1080).Image("Stall").raycastTarget = false;

            // ---- the upgrades on show, hidden until owned (StoreManager.OnEnable) ----
            foreach (DIYStoreUpgrade upgrade in Assets.Table<DIYStoreUpgradesList>().upgrades)
                if (upgrade.StoreImage == null) upgrade.StoreImage = Assets.Sprite("DIYUpgrade" + upgrade.Id, 160, 160);
            // Every table upgrade without a StoreImage has just been given the sprite DIYUpgrade
            // plus its id, at 160 by 160. That is the same size as the displays built under this
            // container.
            GameObject upgrades = UI("Upgrades", root.transform, 0, 0, 1920, 1080);
            for (int i = 0; i < s_Upgrades.Length; i++)
            {
                int id = s_Upgrades[i];
                // Displays sit in one row at x = -800 + 180 * i. The ten ids give centres from
                // -800 to 820, and with 160-wide displays that leaves a 20-unit gap between
                // neighbours. Each display is named by its id as text, such as "1105".
                GameObject display = UI(id.ToString(), upgrades.transform, -800 + 180 * i, 250, 160, 160);
                // Only ids 1103 and 1104 get a sign. It is a frozen Spine child whose skeleton
                // name embeds the id, so 1103 uses WelcomeSign1103SkeletonData with two one-second
                // animations, plus a WelcomeSign component on the display.
                if (id == 1103 || id == 1104)
                {
                    SkeletonGraphic sign = GamePrefabs.SkeletonChild("SkeletonGraphic (WelcomeSign)", display.transform,
                        Skeleton("WelcomeSign" + id + "SkeletonData", "animation", "animation2"), null, 160, 160);
                    sign.freeze = true;
                    display.Add<WelcomeSign>();
                }
                // info.id links the display to the table entry of the same id.
                DIYShopUpgradeStoreVersionInfo info = display.Add<DIYShopUpgradeStoreVersionInfo>();
                info.id = id;
                // upgradeImage is an Image with no sprite named here.
                info.upgradeImage = display.Image();
                display.Add<LanleLor.TooltipDemo.ReactToPointer>();
                // Every display starts hidden but is still added to store.upgrades. The list
                // therefore always holds all ten in s_Upgrades order, owned or not.
                display.SetActive(false);
                store.upgrades.Add(display);
            }

            // ---- the customers' places behind the counter, the counter and its display discs ----
            GameObject spawnPoints = UI("CustomerSpawnPoints", root.transform, 0, 60, 1920, 10);
            CustomerSpawner spawner = spawnPoints.Add<CustomerSpawner>();
            // Three customer slots sit at x = -500, 0 and 500 on the spawn-point strip, so
            // customerSlots runs left to right.
            for (int i = 0; i < 3; i++)
                spawner.customerSlots.Add(UI("CustomerSlot" + (i + 1), spawnPoints.transform, -500 + 500 * i, 0, 10, 10).transform);
            // The counter is drawn after the spawn points, so as a later sibling it is drawn over
            // anything placed at them. Its raycastTarget is off so it takes no clicks.
            UI("Counter", root.transform, 0, -300, 1920, 360).Image("Counter").raycastTarget = false;

            GameObject slots = UI("ItemSlots", root.transform, 0, -250, 1920, 160);
            for (int i = 0; i < SlotCount; i++)
            {
                // x = -800 + 160 * i spreads eleven 140-wide discs from -800 to 800, with 20 units
                // between neighbours.
                GameObject slot = UI("ItemSlot" + (i + 1), slots.transform, -800 + 160 * i, 0, 140, 140);
                // Tag, picture and trigger collider are set on every disc, hidden or not, so a
                // disc turned on later is built exactly like the first seven. Unity throws if the
                // DisplayDisc tag is not defined in the project's tag list.
                slot.tag = "DisplayDisc";
                slot.Image("DisplayDisc");
                slot.Add<BoxCollider2D>().isTrigger = true;
                // The first 7; the DIY upgrades 1101 and 1102 turn on the others.
                if (i >= 7) slot.SetActive(false);
                // itemSlots holds all eleven transforms in index order, including the four that
                // start inactive at indices 7 to 10.
                store.itemSlots.Add(slot.transform);
            }

            // ---- the walk-by crab: it walks 2 s at 3.4 units/s from a spawn point to its end point ----
            GameObject events = UI("RandomEventManager", root.transform, 0, -440, 1920, 10);
            // spawnPoints and endPoints are filled in step, so index 0 is the left pair and index
            // 1 the right pair in both lists. Spawns at ±1100 lie beyond the screen edges at ±960,
            // and the end points at ±420 lie inside them.
            RandomEventManager randomEvents = events.Add<RandomEventManager>();
            randomEvents.spawnPoints.Add(UI("CrabSpawnPointLeft", events.transform, -1100, 0, 10, 10));
            randomEvents.endPoints.Add(UI("CrabEndPointLeft", events.transform, -420, 0, 10, 10));
            randomEvents.spawnPoints.Add(UI("CrabSpawnPointRight", events.transform, 1100, 0, 10, 10));
            randomEvents.endPoints.Add(UI("CrabEndPointRight", events.transform, 420, 0, 10, 10));
            // The crab template is assigned here. Instances are made from it, not from an object
            // in the stall.
            randomEvents.eventPrefab = Crab();

            // ---- the map button, the last-tutorial button, the HUD ----
            GameObject mapButton = GameMap.MapButton(root.transform);
            GameObject lastTutorial = LastTutorialButton(root.transform);
            // The same button object goes both to the result and, further down, to
            // store.displayLastTutorialButton.
            result.DisplayLastTutorialButton = lastTutorial;
            // The HUD is built after the map and tutorial buttons, so as a later sibling it is
            // drawn over them where they overlap.
            GameMap.Hud(root.transform);

            // ---- the scripts' fields ----
            spawner.initialDelay = 1f;
            spawner.customerApproachDuration = 1f;
            // bubbleRevealDuration is set by name through Set rather than assigned directly like
            // the fields around it.
            spawner.Set("bubbleRevealDuration", 0.5f);
            spawner.customerSpawnRate = 5f;
            // True in the scene, so the first Update can't end the day before StoreManager sets the quota.
            spawner.didLastCustomerLeave = true;
            // For each of the 17 names, one sprite and one skeleton are appended in the same pass.
            // This keeps the two lists index-aligned: index 0 is Boy_1 in both, and index 16 is
            // Hawaiian_Girl.
            foreach (string name in s_Customers)
            {
                spawner.customerSprites.Add(Assets.Sprite(name));
                spawner.customerSkeletons.Add(Skeleton(name + "SkeletonData", "idle", "think", "sad", "happy"));
            }
            // The hippie hotel owner's sprite has its own field, but its skeleton is appended to
            // customerSkeletons at index 17, one past the last customer sprite. customerSkeletons
            // therefore ends up one entry longer than customerSprites.
            spawner.hotelOwnerHippieSprite = Assets.Sprite("HotelOwnerHippie");
            spawner.customerSkeletons.Add(Skeleton("HotelOwnerHippieSkeletonData", "idle", "think", "sad", "happy"));
            spawner.customerPrefab = Customer();
            // The pool holds four visitor templates in a fixed order: homeless guy, ice-cream guy,
            // guitar guy, raccoons.
            spawner.whiteNPCPool = new List<GameObject> { HomelessGuy(), IceCreamGuy(), AnnoyingGuitarGuy(), ThiefRaccoons() };

            store.StoreMusic = Assets.Clip("stall", 120f);
            store.mapButton = mapButton;
            store.fancyDisc = Assets.Sprite("FancyDisc");
            store.fancierDisc = Assets.Sprite("FancierDisc");
            store.displayLastTutorialButton = lastTutorial;
            // Both keys are read with the dictionary indexer, so if either is missing a
            // KeyNotFoundException is thrown after the rest of the stall is already built.
            store.beachDistantWavesAmbLoop = sounds["BeachDistantWavesAmbLoop"];
            store.wavesAmbLoop = sounds["WavesAmbLoop"];
            // The root is deactivated only after every field is wired, so the stall stays hidden
            // until something activates Root.
            root.SetActive(false);
            return result;
        }

        /// <summary>A placeholder skeleton whose animations last a second each.</summary>
        static SkeletonDataAsset Skeleton(string name, params string[] animations)
        {
            // Every listed animation is added with a one-second length. The params list lets each
            // caller name just the animations its figure uses.
            SkeletonDataAsset data = SkeletonDataAsset.Create(name);
            foreach (string animation in animations) data.AddAnimation(animation, 1f);
            return data;
        }

        /// <summary>A visitor's root: its picture, fading out when it leaves, its Spine figure first.</summary>
        static GameObject Visitor(string name, SkeletonDataAsset data, out SkeletonGraphic figure)
        {
            // With no parent, the visitor is built as a free object for Prefab to turn into a
            // template. At scale 0.8, its 300 by 500 frame shows at 240 by 400.
            GameObject go = UI(name, null, 0, 0, 300, 500);
            go.transform.localScale = Vector3.one * 0.8f;
            go.Image(name);
            // The visitor starts fully visible (group at 1), and FadeAndDestroyObject sits on the
            // same root for its exit.
            go.Group(1f);
            go.Add<FadeAndDestroyObject>();
            // The figure starts on idle and is passed out so the caller can hand it to its
            // scripts. It is created after the picture, so it is drawn over it.
            figure = GamePrefabs.SkeletonChild("SkeletonGraphic (" + name + ")", go.transform, data, "idle", 300, 500);
            return go;
        }

        /// <summary>The speech bubble, hidden until the customer has walked in: Order/OrderContent/PatienceParent/Patience.</summary>
        static Transform Order(GameObject visitor, out GameObject patience)
        {
            // The bubble starts inactive and at group 0. Its centre is 330 above the visitor's, so
            // the 180-tall bubble spans 240 to 420 and overlaps the visitor's top edge at 250 by
            // 10 units.
            GameObject order = UI("Order", visitor.transform, 0, 330, 240, 180).Inactive();
            order.Image("OrderBubble").raycastTarget = false;
            order.Group(0f);
            // OrderContent has its own group at 1, so fading the outer Order group is what hides
            // or shows the bubble.
            GameObject content = UI("OrderContent", order.transform, 0, 0, 240, 180);
            content.Group(1f);
            // The bar's centre at -75 with height 16 spans -83 to -67, just inside the bottom of
            // the 180-tall content, which ends at -90.
            GameObject parent = UI("PatienceParent", content.transform, 0, -75, 180, 16);
            patience = UI("Patience", parent.transform, 0, 0, 180, 16);
            Image bar = patience.Image("Patience");
            // As a filled image starting at 1, the bar is full at first. Lower fillAmount values
            // shorten it.
            bar.type = Image.Type.Filled;
            bar.fillAmount = 1f;
            bar.raycastTarget = false;
            // Only the content is returned. A caller that needs the bubble itself takes
            // content.parent, as Customer does.
            return content.transform;
        }

        static GameObject ClickInstruction(Transform parent)
        {
            // The prompt sits 200 below the visitor's centre and starts visible (group at 1), with
            // a Click! label.
            GameObject go = UI("ClickInstruction", parent, 0, -200, 200, 50);
            go.Group(1f);
            Label("Text", go.transform, "Click!", 0, 0, 200, 50);
            return go;
        }

        /// <summary>CustomerSpawner.customerPrefab: a customer asking for one counter item at a price.</summary>
        static GameObject Customer()
        {
            return Prefab(() =>
            {
                // Null skeleton data is passed, so unlike the other visitors this figure gets no
                // skeleton here, and the figure is not used further in this builder.
                GameObject go = Visitor("Customer", null, out SkeletonGraphic figure);
                go.tag = "Customer";
                // The Customer tag and the trigger collider are set on the root.
                go.Add<BoxCollider2D>().isTrigger = true;
                Customer customer = go.Add<Customer>();
                Transform content = Order(go, out GameObject patience);
                // The item picture sits left of centre at -50 and the price label right of it at
                // 60, both 20 above the bid button's row.
                customer.orderImage = UI("OrderImage", content, -50, 20, 80, 80).Image();
                customer.orderImage.raycastTarget = false;
                customer.priceText = Label("PriceText", content, "", 60, 20, 100, 50);
                // The third and fourth arguments name the object and method the click calls: the
                // customer's BidButton.
                Button("BidButton", content, customer, "BidButton", 0, -35, 120, 40);
                CustomerPatience customerPatience = patience.Add<CustomerPatience>();
                customerPatience.customer = go;
                // The patience component is left disabled on the prefab and reaches the customer
                // only through customer.customerPatience.
                customerPatience.enabled = false;
                customer.customerPatience = customerPatience;
                Transform order = content.parent;
                // The thinking and rejection pictures are siblings of OrderContent, the same 240
                // by 180 size, and start transparent at group 0.
                foreach (string name in new[] { "ThinkingImage", "RejectionImage" })
                {
                    GameObject bubble = UI(name, order, 0, 0, 240, 180);
                    bubble.Image(name).raycastTarget = false;
                    bubble.Group(0f);
                }
                return go;
            });
        }

        /// <summary>Asks for 1 to 5 gold: Donate or Reject.</summary>
        static GameObject HomelessGuy()
        {
            return Prefab(() =>
            {
                GameObject go = Visitor("HomelessGuy", Skeleton("HomelessGuySkeletonData", "idle", "happy", "sad"), out SkeletonGraphic figure);
                HomelessGuy guy = go.Add<HomelessGuy>();
                // The figure built by Visitor is handed to both the guy and his patience
                // component, so both drive the same Spine child.
                guy.skeletonGraphic = figure;
                Transform content = Order(go, out GameObject patience);
                guy.priceText = Label("PriceText", content, "", 0, 40, 100, 50);
                // Only the donate button is stored on the guy. Both buttons call methods on him by
                // name: Donate and Reject.
                guy.donateButton = Button("DonateButton", content, guy, "Donate", -60, -20, 110, 40);
                Button("RejectButton", content, guy, "Reject", 60, -20, 110, 40);
                HomelessGuyPatience wait = patience.Add<HomelessGuyPatience>();
                wait.customer = go;
                // Three of the four pool visitors set patience to 15 on their own patience
                // component.
                wait.patience = 15f;
                wait.skeletonGraphic = figure;
                return go;
            });
        }

        /// <summary>Offers three ice-cream crates (one hidden at random); the one clicked sets the day's effect.</summary>
        static GameObject IceCreamGuy()
        {
            return Prefab(() =>
            {
                GameObject go = Visitor("IceCreamGuy", Skeleton("IceCreamGuySkeletonData", "idle", "happy"), out SkeletonGraphic figure);
                GameObject crates = UI("IceCreams", go.transform, 0, -180, 420, 120);
                crates.Group(0f);
                // Each effect name builds both the crate's object name and its sprite name; for
                // example, Patience gives PatienceIceCream.
                string[] effects = { "Patience", "BargainChance", "BargainPrice" };
                for (int i = 0; i < effects.Length; i++)
                {
                    // Crates at x = -140, 0 and 140 are 120 wide with 20-unit gaps. Together they
                    // span -200 to 200 inside the 420-wide strip.
                    GameObject crate = UI(effects[i] + "IceCream", crates.transform, -140 + 140 * i, 0, 120, 120);
                    crate.Image(effects[i] + "IceCream");
                    // Skeleton is called inside the loop, so each crate gets its own
                    // IceCreamSkeletonData asset rather than sharing one.
                    GamePrefabs.SkeletonChild("SkeletonGraphic (IceCream)", crate.transform,
                        Skeleton("IceCreamSkeletonData", "idle", "iceream-eat"), null, 120, 120).freeze = true;
                    IceCream iceCream = crate.Add<IceCream>();
                    // All three crates share the same parent strip, the same customer root and the
                    // guy's own figure.
                    iceCream.icecreamParent = crates.transform;
                    iceCream.customer = go;
                    iceCream.skeleton = figure;
                }
                // The bubble's content is discarded. Order is called here only for its Patience
                // object, which carries the patience component.
                Order(go, out GameObject patience);
                IceCreamGuyPatience wait = patience.Add<IceCreamGuyPatience>();
                wait.customer = go;
                wait.patience = 15f;
                wait.skeletonGraphic = figure;
                return go;
            });
        }

        /// <summary>Plays his music while he stays; three clicks and a water balloon send him off.</summary>
        static GameObject AnnoyingGuitarGuy()
        {
            return Prefab(() =>
            {
                GameObject go = Visitor("AnnoyingGuitarGuy", Skeleton("AnnoyingGuitarGuySkeletonData", "idle", "sad"), out SkeletonGraphic figure);
                AnnoyingGuitarGuy guy = go.Add<AnnoyingGuitarGuy>();
                guy.skeletonGraphic = figure;
                GameObject balloon = UI("Balloon", go.transform, -220, -120, 80, 100);
                // The balloon first shows Balloon1, which is also entry 0 of balloonSprites.
                balloon.Image("Balloon1").raycastTarget = false;
                GamePrefabs.SkeletonChild("SkeletonGraphic (Balloon)", balloon.transform,
                    Skeleton("BalloonSkeletonData", "splash-fx"), null, 160, 160).freeze = true;
                guy.balloon = balloon;
                guy.balloonSprites = new List<Sprite> { Assets.Sprite("Balloon1"), Assets.Sprite("Balloon2"), Assets.Sprite("Balloon3") };
                guy.clickInstruction = ClickInstruction(go.transform);
                Order(go, out GameObject patience);
                AnnoyingGuitarGuyPatience wait = patience.Add<AnnoyingGuitarGuyPatience>();
                wait.customer = go;
                wait.patience = 15f;
                wait.skeletonGraphic = figure;
                return go;
            });
        }

        /// <summary>Steal a counter item unless smacked three times first.</summary>
        static GameObject ThiefRaccoons()
        {
            return Prefab(() =>
            {
                GameObject go = Visitor("ThiefRaccoons", Skeleton("ThiefRaccoonsSkeletonData", "idle", "smack", "happy"), out SkeletonGraphic figure);
                ThiefRaccoons raccoons = go.Add<ThiefRaccoons>();
                raccoons.skeletonGraphic = figure;
                // The raccoons, like the guitar guy, get a Click! prompt 200 below their centre.
                raccoons.clickInstruction = ClickInstruction(go.transform);
                // As with the ice-cream guy, only the patience object from Order is kept.
                Order(go, out GameObject patience);
                RaccoonsPatience wait = patience.Add<RaccoonsPatience>();
                wait.customer = go;
                wait.patience = 15f;
                wait.skeletonGraphic = figure;
                return go;
            });
        }

        /// <summary>GameManagerTB.endOfDayPanelPrefab: shown over the stall when its day is over; closed by its button.</summary>
        public static GameObject EndOfDayPanel()
        {
            return Prefab(() =>
            {
                // Built with no parent. The panel starts transparent (group at 0) and carries its
                // own FadeAndDestroyObject.
                GameObject go = UI("EndOfDayPanel", null, 0, 0, 800, 500);
                go.Image("EndOfDayPanel");
                go.Group(0f);
                FadeAndDestroyObject fade = go.Add<FadeAndDestroyObject>();
                Label("Text", go.transform, "The stall is closed for today.", 0, 60, 700, 120);
                // The close button calls FadeAndDestroy on the panel's own fade component.
                Button("CloseButton", go.transform, fade, "FadeAndDestroy", 0, -150, 200, 60);
                return go;
            });
        }

        /// <summary>RandomEventManager.eventPrefab: the crab walking in to dance; a click catches it.</summary>
        static GameObject Crab()
        {
            return Prefab(() =>
            {
                GameObject go = UI("Crab", null, 0, 0, 120, 80);
                go.Image("DancingCrab");
                GamePrefabs.SkeletonChild("SkeletonGraphic (Crab)", go.transform,
                    Skeleton("DancingCrabSkeletonData", "walk", "dancing"), "walk", 120, 80);
                go.Add<Crab>();
                return go;
            });
        }
    }
}
