// The beach fair's booth prefabs (BeachFairManager.minigamePrefabs and its tutorial wheel), as Unity would load
// them from prefab files: each root carries its minigame's manager, its children the names the scripts find.
// Positions are the canvas's pixels (100 a world unit); the fishing hook drops to world y -3 and rises to 4.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using TMPro;
using EasyUI.PickerWheelUI;
using static Host.Builder;

namespace Host
{
    public static class GameBeachFairBooths
    {
        /// <summary>Three alike of nine coconuts pay; four rewards, so every round ends in a match.</summary>
        public static GameObject Coconut()
        {
            // Made once, outside the prefab lambda, so all nine coconut skeletons share this asset
            // with its "close" and "open" animations.
            SkeletonDataAsset skeleton = SkeletonDataAsset.Create("CoconutSkeletonData").AddAnimation("close", 1f).AddAnimation("open", 0.5f);
            return Prefab(() =>
            {
                GameObject go = UI("CoconutMinigame", null, 0, 0, 1920, 1080);
                CoconutMinigameManager manager = go.Add<CoconutMinigameManager>();
                manager.rewardTypes = new List<CoconutMinigameManager.RewardType>();
                // Weights pair with the coin names by index: Coin50 40, Coin100 30, Coin150 20,
                // Coin200 10, summing to 100.
                int[] weights = { 40, 30, 20, 10 };
                for (int i = 0; i < 4; i++)
                {
                    // 50 * (i + 1) gives 50, 100, 150 and 200; the same string names both the
                    // reward and its icon sprite.
                    string name = "Coin" + (50 * (i + 1));
                    manager.rewardTypes.Add(new CoconutMinigameManager.RewardType { name = name, icon = Assets.Sprite(name), weight = weights[i] });
                }
                manager.coconuts = new List<Coconut>();
                // Nine holders in a 3 by 3 grid: column i % 3 at 300-pixel steps, row i / 3 at
                // 220-pixel steps. Holder 5 (i = 4) sits at (0, 60) and holder 9 (i = 8) at (300,
                // -160).
                for (int i = 0; i < 9; i++)
                {
                    GameObject holder = UI("CoconutHolder" + (i + 1), go.transform, -300 + 300 * (i % 3), 280 - 220 * (i / 3), 180, 180);
                    GameObject nut = UI("Coconut", holder.transform, 0, 0, 160, 160);
                    nut.Image("CoconutClosed");
                    // The skeleton starts on "close", matching the closed sprite under it.
                    GamePrefabs.SkeletonChild("SkeletonGraphic (Coconut)", nut.transform, skeleton, "close", 160, 160);
                    GameObject reward = UI("RewardImage", nut.transform, 0, 0, 80, 80);
                    Coconut coconut = nut.Add<Coconut>();
                    coconut.rewardImage = reward.Image();
                    // RewardImage lies on top of the coconut; with raycastTarget off, clicks on it
                    // still reach the coconut beneath.
                    coconut.rewardImage.raycastTarget = false;
                    reward.Group(0f);
                    coconut.coconutClosedSprite = Assets.Sprite("CoconutClosed");
                    coconut.coconutOpenSprite = Assets.Sprite("CoconutOpen");
                    manager.coconuts.Add(coconut);
                }
                // The play button calls StartMinigame on the manager, which keeps the button's
                // GameObject rather than the Button.
                manager.playButton = Button("PlayButton", go.transform, manager, "StartMinigame", 0, -420, 240, 80).gameObject;
                return go;
            });
        }

        /// <summary>The hook sweeps along the rail; a click on the pond drops it onto the fish row.</summary>
        public static GameObject Fishing()
        {
            // The four fish prefabs are made once: Fish1 to Fish4 paying 20, 40, 60 and 100.
            List<GameObject> fish = new List<GameObject>();
            int[] rewards = { 20, 40, 60, 100 };
            for (int i = 0; i < rewards.Length; i++) fish.Add(Fish("Fish" + (i + 1), rewards[i]));
            return Prefab(() =>
            {
                GameObject go = UI("FishingMinigame", null, 0, 0, 1920, 1080);
                FishingMinigameManager manager = go.Add<FishingMinigameManager>();
                // The pond is the click target; FishingMinigameClickDetector on it is given the
                // hook further down.
                GameObject pond = UI("Pond", go.transform, 80, -180, 1440, 560);
                pond.Image("Pond");
                GameObject rail = UI("Rail", go.transform, 0, 400, 1500, 20);
                // Only the visible rail. The sweep line runs between the RailStart and RailEnd
                // markers, 1400 pixels apart at y 400.
                rail.Image("Rail").raycastTarget = false;
                manager.railStart = UI("RailStart", go.transform, -700, 400, 10, 10).transform;
                manager.railEnd = UI("RailEnd", go.transform, 700, 400, 10, 10).transform;
                // Spots at x -600, -200, 200 and 600 on y -250, one per fish prefab, so the two
                // lists always have the same count.
                for (int i = 0; i < fish.Count; i++)
                    manager.fishSpots.Add(UI("FishSpot" + (i + 1), go.transform, -600 + 400 * i, -250, 10, 10));
                manager.fishPrefabs = fish;

                // The hook starts exactly at RailStart, (-700, 400).
                GameObject hook = UI("Hook", go.transform, -700, 400, 40, 60);
                hook.Image("Hook").raycastTarget = false;
                // A trigger collider plus a kinematic Rigidbody2D: Unity raises 2D trigger events
                // only when one of the pair has a Rigidbody2D, and kinematic keeps gravity and
                // collisions from moving the hook.
                hook.Add<BoxCollider2D>().isTrigger = true;
                hook.Add<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                hook.Add<Hook>();
                manager.hook = hook;
                pond.Add<FishingMinigameClickDetector>().hook = hook;
                manager.playButton = Button("PlayButton", go.transform, manager, "StartMinigame", 0, -480, 240, 80).gameObject;
                return go;
            });
        }

        /// <summary>A fish: child 0 its parts "1".."3" (they fly apart when caught), child 1 the catchable Fish.</summary>
        static GameObject Fish(string name, int reward)
        {
            return Prefab(() =>
            {
                GameObject go = UI(name, null, 0, 0, 160, 100);
                GameObject parts = UI("Parts", go.transform, 0, 0, 160, 100);
                for (int i = 1; i <= 3; i++)
                {
                    // Parts sit 60 apart at x -60, 0 and 60. Each part's target, a sibling in
                    // Parts, sits 120 apart at x -120, 0 and 120 and 150 higher, so the parts
                    // spread out and upward toward them.
                    GameObject part = UI(i.ToString(), parts.transform, -60 + 60 * (i - 1), 0, 50, 50);
                    part.Image(name + "Part" + i).raycastTarget = false;
                    part.Add<FishPart>().target = UI("Target" + i, parts.transform, -120 + 120 * (i - 1), 150, 10, 10);
                }
                // Made after Parts, the body is child 1 and draws over them; its capsule collider
                // gives the hook's trigger something to overlap.
                GameObject body = UI("Fish", go.transform, 0, 0, 160, 100);
                body.tag = "Fish";
                body.Image(name).raycastTarget = false;
                body.Add<CapsuleCollider2D>();
                body.Add<Fish>().rewardValue = reward;
                return go;
            });
        }

        /// <summary>Fruit falls from the spawn point for 15 s; the basket, dragged along the bottom, catches it.</summary>
        public static GameObject FruitCollector()
        {
            // One star-poof prefab, shared by all four fruit.
            GameObject poof = Prefab(() =>
            {
                GameObject p = UI("StarPoofVFX", null, 0, 0, 80, 80);
                p.Image("StarPoof").raycastTarget = false;
                return p;
            });
            List<GameObject> fruit = new List<GameObject>();
            foreach (string name in new[] { "Apple", "Banana", "Coconut", "Mango" })
            {
                // A foreach variable is fresh for each iteration in C#, so each lambda keeps its
                // own fruit name.
                fruit.Add(Prefab(() =>
                {
                    GameObject f = UI(name, null, 0, 0, 70, 70);
                    f.Image(name).raycastTarget = false;
                    f.Add<CircleCollider2D>().isTrigger = true;
                    // A default Rigidbody2D is dynamic, so gravity pulls the fruit down; its
                    // trigger collider meets the basket and the boundary without bouncing off
                    // them.
                    f.Add<Rigidbody2D>();
                    f.Add<Fruit>().starPoofVFX = poof;
                    return f;
                }));
            }
            return Prefab(() =>
            {
                GameObject go = UI("FruitCollectorMinigame", null, 0, 0, 1920, 1080);
                FruitCollectorMinigameManager manager = go.Add<FruitCollectorMinigameManager>();
                manager.fruitPrefabs = fruit;
                // No field keeps the spawn point; scripts find it by its name.
                UI("FruitSpawnPoint", go.transform, 0, 450, 10, 10);
                GameObject basket = UI("Basket", go.transform, 0, -340, 220, 120);
                basket.tag = "Basket";
                basket.Image("Basket");
                basket.Add<BoxCollider2D>().isTrigger = true;
                // A sibling after the basket at the same spot, so it draws over the basket. With
                // raycastTarget off, drags still reach the basket, and FruitBasket is handed its
                // transform.
                GameObject front = UI("BasketFront", go.transform, 0, -340, 220, 120);
                front.Image("BasketFront").raycastTarget = false;
                FruitBasket drag = basket.Add<FruitBasket>();
                drag.basketFront = front.transform;
                // A drag across the screen moves the basket as far as the pointer went.
                drag.sensitivity = 19.2f;
                // At y -540 it is centred on the bottom edge of the 1080-high screen, so fruit the
                // basket misses fall into this trigger.
                GameObject boundary = UI("FruitBoundry", go.transform, 0, -540, 1920, 40);
                boundary.tag = "FruitBoundry";
                boundary.Add<BoxCollider2D>().isTrigger = true;
                manager.scoreText = Label("ScoreText", go.transform, "0", 700, 300, 120, 60);
                manager.timerText = Label("TimerText", go.transform, "0", 700, 220, 120, 60);
                // Unlike the other booths, the play button sits at the lower left, (-700, -420),
                // and calls StartFruitMinigame.
                manager.playButton = Button("PlayButton", go.transform, manager, "StartFruitMinigame", -700, -420, 240, 80).gameObject;
                return go;
            });
        }

        /// <summary>Three oysters: all open, one with the pearl, close and swap places.</summary>
        public static GameObject OysterShuffle()
        {
            // Made once; the opening and closing animations each come in a full and an empty
            // variant.
            SkeletonDataAsset skeleton = SkeletonDataAsset.Create("OysterSkeletonData")
                .AddAnimation("close2open full", 0.5f).AddAnimation("close2open empty", 0.5f)
                .AddAnimation("open2close full", 0.5f).AddAnimation("open2close empty", 0.5f);
            return Prefab(() =>
            {
                GameObject go = UI("OysterShuffleMinigame", null, 0, 0, 1920, 1080);
                OysterShuffleMinigameManager manager = go.Add<OysterShuffleMinigameManager>();
                manager.oysters = new Oyster[3];
                for (int i = 0; i < 3; i++)
                {
                    // Oysters at x -400, 0 and 400, all on y 0.
                    GameObject oyster = UI("Oyster" + (i + 1), go.transform, -400 + 400 * i, 0, 220, 180);
                    oyster.Image("Oyster");
                    // No starting animation is given, unlike the coconut's "close".
                    GamePrefabs.SkeletonChild("SkeletonGraphic (Oyster)", oyster.transform, skeleton, null, 220, 180);
                    manager.oysters[i] = oyster.Add<Oyster>();
                }
                manager.playButton = Button("PlayButton", go.transform, manager, "StartOysterShuffleMinigame", 0, -420, 240, 80).gameObject;
                return go;
            });
        }

        /// <summary>Six ducks, folded down (rotated x 80) until a wave raises them.</summary>
        public static GameObject ShootADuck()
        {
            return Prefab(() =>
            {
                GameObject go = UI("ShootADuckMinigame", null, 0, 0, 1920, 1080);
                GameObject play = UI("PlayButton", go.transform, 0, -420, 240, 80);
                play.Image("PlayButton");
                // The manager lives on the play button, not the root, and the button calls its
                // PlayButtonOnClick.
                ShootADuckManager manager = play.Add<ShootADuckManager>();
                play.Add<Button>().onClick.AddPersistentListener(manager, "PlayButtonOnClick");
                for (int i = 0; i < 6; i++)
                {
                    // x runs from -500 to 500 in steps of 200; y alternates 60 and -140 with i %
                    // 2, so ducks 1, 3 and 5 stand higher than 2, 4 and 6.
                    GameObject duck = UI("Duck" + (i + 1), go.transform, -500 + 200 * i, 60 - 200 * (i % 2), 140, 140);
                    duck.Image("Duck");
                    // 80 degrees about x leaves each duck nearly edge-on to the camera.
                    duck.transform.localRotation = Quaternion.Euler(80, 0, 0);
                    duck.Add<DuckTarget>();
                    manager.ducks.Add(duck.transform);
                }
                return go;
            });
        }

        /// <summary>A handle and three reels of four symbols (ids 0-3, as the manager's weights).</summary>
        public static GameObject SlotMachine()
        {
            SkeletonDataAsset handle = SkeletonDataAsset.Create("SlotMachineHandleSkeletonData").AddAnimation("anim", 0.5f);
            // One array, shared by all three reels; its index is the symbol id.
            Sprite[] symbols = { Assets.Sprite("SlotSymbol0"), Assets.Sprite("SlotSymbol1"), Assets.Sprite("SlotSymbol2"), Assets.Sprite("SlotSymbol3") };
            return Prefab(() =>
            {
                GameObject go = UI("SlotMachineMinigame", null, 0, 0, 1920, 1080);
                SlotMachineMinigameManager manager = go.Add<SlotMachineMinigameManager>();
                UI("SlotMachine", go.transform, 0, 0, 800, 700).Image("SlotMachine").raycastTarget = false;
                Reel[] reels = new Reel[3];
                for (int i = 0; i < 3; i++)
                {
                    // Reels at x -220, 0 and 220; each starts showing SlotSymbol0.
                    GameObject reel = UI("Reel" + (i + 1), go.transform, -220 + 220 * i, 60, 180, 220);
                    reels[i] = reel.Add<Reel>();
                    reels[i].symbols = symbols;
                    reels[i].symbolImage = UI("Symbol", reel.transform, 0, 0, 160, 160).Image("SlotSymbol0");
                    reels[i].symbolImage.raycastTarget = false;
                }
                manager.reel1 = reels[0];
                manager.reel2 = reels[1];
                manager.reel3 = reels[2];
                manager.resultText = Label("ResultText", go.transform, "", 0, -220, 400, 60);
                // The handle is the Spin button. The skeleton made after it is moved to the same
                // (480, 100), so it draws over the button.
                Button("MachineHandle", go.transform, manager, "Spin", 480, 100, 100, 300);
                GamePrefabs.SkeletonChild("SkeletonGraphic (Handle)", go.transform, handle, null, 100, 300).transform.localPosition = new Vector3(480, 100, 0);
                // Kept in no field; found by its name.
                UI("SlotMachineRewardSpot", go.transform, 0, 320, 10, 10);
                return go;
            });
        }

        /// <summary>The wheel (PickerWheel on the root), its spin button and the spot its winnings show at.</summary>
        public static GameObject WheelOfFortune(string name)
        {
            // Eight pieces; 10, 25 and 50 each appear twice.
            int[] amounts = { 10, 25, 50, 10, 100, 25, 50, 200 };
            return Prefab(() =>
            {
                GameObject go = UI(name, null, 0, 0, 1920, 1080);
                PickerWheel wheel = go.Add<PickerWheel>();
                GameObject circle = UI("Wheel", go.transform, 0, 40, 700, 700);
                circle.Image("Wheel").raycastTarget = false;
                wheel.wheelCircle = circle.transform;
                wheel.wheelPieces = new WheelPiece[amounts.Length];
                for (int i = 0; i < amounts.Length; i++)
                    wheel.wheelPieces[i] = new WheelPiece { Label = amounts[i].ToString(), Amount = amounts[i], Icon = Assets.Sprite("Coin"), Chance = 100f / amounts[i] };
                GameObject spin = UI("SpinButton", go.transform, 0, -420, 240, 80);
                spin.Image("SpinButton");
                // The spin button calls Spin on its own SpinButton component.
                SpinButton button = spin.Add<SpinButton>();
                spin.Add<Button>().onClick.AddPersistentListener(button, "Spin");
                UI("WheelOfFortuneRewardSpot", go.transform, 0, 420, 10, 10);
                return go;
            });
        }
    }
}
