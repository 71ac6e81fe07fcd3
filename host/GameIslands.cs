// The three islands of the "Game" scene, "Island1" to "Island3", each built as the main beach is (GameBeach) with its
// own pollutants and music, inactive until the map takes the player there; and their prefabs: Island1's bubbles,
// Island2's tropical fruit with its panel and effect popup, Island3's rock with its breaking minigame.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using TMPro;
using static Host.Builder;

namespace Host
{
    public static class GameIslands
    {
        /// <summary>Island1 (bubbles), Island2 (a fruit spot) and Island3 (a rock spot), in that order.</summary>
        public static List<GameBeach> Build(Transform canvas, Music music, Dictionary<string, AudioSource> sounds)
        {
            GameBeach island1 = GameBeach.Build(canvas, music, sounds, "Island1", 2005, "island white");
            GameObject bubbles = UI("BubbleSpawner", island1.Root.transform, 0, 0, 10, 10);
            BubbleSpawner spawner = bubbles.Add<BubbleSpawner>();
            spawner.bubblePrefabs.Add(Bubble());
            for (int i = 0; i < 3; i++)
            {
                spawner.bubbleSpawnPoints.Add(UI("BubbleSpawnPoint" + (i + 1), bubbles.transform, -1000, 100 + 120 * i, 10, 10).transform);
                spawner.bubbleDestroyPoints.Add(UI("BubbleDestroyPoint" + (i + 1), bubbles.transform, 1000, 100 + 120 * i, 10, 10).transform);
            }

            GameBeach island2 = GameBeach.Build(canvas, music, sounds, "Island2", 2009, "island tropical");
            UI("TropicalFruitSpawnPoint", island2.Content.transform, 300, 80, 10, 10);

            GameBeach island3 = GameBeach.Build(canvas, music, sounds, "Island3", 2013, "island volcanic");
            UI("RockSpawnPoint", island3.Content.transform, 300, 80, 10, 10);

            List<GameBeach> islands = new List<GameBeach> { island1, island2, island3 };
            foreach (GameBeach island in islands) island.Root.SetActive(false);
            return islands;
        }

        /// <summary>Island1's bubble: a click pops it (child 0's "click") for a little gold.</summary>
        static GameObject Bubble()
        {
            return Prefab(() =>
            {
                GameObject go = UI("Bubble", null, 0, 0, 120, 120);
                go.Image("Bubble");
                SkeletonDataAsset data = SkeletonDataAsset.Create("BubbleSkeletonData").AddAnimation("idle", 1f).AddAnimation("click", 0.9f);
                GamePrefabs.SkeletonChild("SkeletonGraphic (Bubble)", go.transform, data, "idle", 120, 120);
                go.Add<Bubble>();
                return go;
            });
        }

        /// <summary>GameManagerTB.tropicalIslandFruitPrefab: the fruit on Island2's sand; a click offers it.</summary>
        public static GameObject TropicalFruit()
        {
            return Prefab(() =>
            {
                GameObject go = UI("TropicalFruit", null, 0, 0, 120, 120);
                Image image = go.Image();
                go.Group(1f);
                go.Add<LanleLor.TooltipDemo.ReactToPointer>();
                go.Add<FruitInfo>().fruitImage = image;
                return go;
            });
        }

        /// <summary>GameManagerTB.tropicalIslandFruitPanelPrefab: eat the fruit (its effect, then the panel closes) or close.</summary>
        public static GameObject FruitPanel()
        {
            return Prefab(() =>
            {
                GameObject go = UI("FruitPanel", null, 0, 0, 700, 500);
                go.Image("FruitPanel");
                go.Group(0f);
                CloseButton close = go.Add<CloseButton>();
                FruitPanelInfo info = go.Add<FruitPanelInfo>();
                info.fruitImage = UI("FruitImage", go.transform, 0, 80, 200, 200).Image();
                info.fruitImage.raycastTarget = false;
                info.doYouWishToEatFruitText = Label("Text", go.transform, "", 0, -80, 600, 100);
                Button eat = Button("EatButton", go.transform, info, "ApplyFruitEffect", -120, -190, 200, 60);
                eat.onClick.AddPersistentListener(close, "ClosePanel");
                Button("CloseButton", go.transform, close, "ClosePanel", 320, 220, 60, 60);
                return go;
            });
        }

        /// <summary>GameManagerTB.fruitEffectPopupPrefab: what the eaten fruit did, on its first child.</summary>
        public static GameObject FruitEffectPopup()
        {
            return Prefab(() =>
            {
                GameObject go = UI("FruitEffectPopup", null, 0, 200, 600, 120);
                go.Image("FruitEffectPopup").raycastTarget = false;
                go.Group(0f);
                Label("Text", go.transform, "", 0, 0, 560, 100);
                return go;
            });
        }

        /// <summary>GameManagerTB.rockPrefab: Island3's rock; a click opens the breaking minigame.</summary>
        public static GameObject Rock()
        {
            GameObject minigame = RockBreakingMinigame();
            return Prefab(() =>
            {
                GameObject go = UI("Rock", null, 0, 0, 200, 160);
                go.Image("Rock");
                go.Group(1f);
                go.Add<Rock>().rockBreakingMinigameManagerPrefab = minigame;
                return go;
            });
        }

        /// <summary>The rock minigame: the hammer runs along the bar; a click with it in the green zone is a hit,
        /// two hits break the rock for a gem, a miss ends it.</summary>
        static GameObject RockBreakingMinigame()
        {
            return Prefab(() =>
            {
                GameObject go = UI("RockBreakingMinigame", null, 0, 0, 1000, 700);
                go.Image("RockBreakingMinigame");
                go.Group(0f);
                CloseButton close = go.Add<CloseButton>();
                Button("CloseButton", go.transform, close, "ClosePanel", 460, 310, 60, 60);
                SkeletonDataAsset data = SkeletonDataAsset.Create("RockSkeletonData").AddAnimation("state1", 1f)
                    .AddAnimation("state1-to-true", 0.5f).AddAnimation("state1-to-true2", 1f)
                    .AddAnimation("state1-to-wrong", 0.5f).AddAnimation("state2-to-wrong", 0.5f);
                SkeletonGraphic rock = GamePrefabs.SkeletonChild("SkeletonGraphic (Rock)", go.transform, data, "state1", 400, 300);
                rock.startingLoop = false;
                rock.freeze = true;
                GameObject gem = UI("GemImage", go.transform, 0, 100, 100, 100);
                gem.Group(0f);
                GameObject bar = UI("Bar", go.transform, 0, -250, 600, 40);
                bar.Image("RockBar").raycastTarget = false;
                GameObject zone = UI("GreenZone", bar.transform, 0, 0, 100, 40);
                zone.Image("RockGreenZone").raycastTarget = false;
                GameObject hammer = UI("Hammer", bar.transform, -200, 0, 40, 60);
                hammer.Image("RockHammer").raycastTarget = false;

                RockBreakingMinigameManager manager = go.Add<RockBreakingMinigameManager>();
                manager.Set("bar", (RectTransform)bar.transform);
                manager.Set("hammer", (RectTransform)hammer.transform);
                manager.Set("greenZone", (RectTransform)zone.transform);
                manager.rockInPanel = rock.gameObject;
                manager.gemImage = gem.Image();
                manager.gemImage.raycastTarget = false;
                manager.gems = new List<int> { 231, 232, 233 };
                return go;
            });
        }
    }
}
