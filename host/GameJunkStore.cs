// The junk store of the "Game" scene, "JunkStore" (the map's "Recycle Bin"), as its scene file would hold it:
// the junkman, the stock's spawn points, the eight recycling bins (trigger colliders tagged with the material
// they take, each with its LED), the ambience, the map button and the HUD; and the junkman's greeting prefab.
// JunkStoreManager's fields point at these.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using static Host.Builder;

namespace Host
{
    public class GameJunkStore
    {
        public GameObject Root;
        public GameObject DisplayLastTutorialButton;
        public Transform ArrowSpawnPointMapButton;

        /// <summary>The bins' tags, as BeachItem.RecycleType names them.</summary>
        static readonly string[] s_Bins = { "Plastic", "Paper", "Glass", "Metal", "Electronic", "Organic", "Textile", "Unrecyclable" };

        public static GameJunkStore Build(Transform canvas, Transform audio)
        {
            GameJunkStore result = new GameJunkStore();
            GameObject root = UI("JunkStore", canvas, 0, 0, 1920, 1080).Inactive();
            result.Root = root;
            root.Image("JunkStore");
            JunkStoreManager junkStore = root.Add<JunkStoreManager>();

            UI("Junkman", root.transform, -750, 150, 280, 450).Image("Junkman").raycastTarget = false;

            // ---- the day's stock, one item on each spawn point ----
            GameObject spawnPointsParent = UI("SpawnPoints", root.transform, 0, 0, 1200, 300);
            List<Transform> spawnPoints = new List<Transform>();
            for (int i = 0; i < 6; i++)
                spawnPoints.Add(UI("SpawnPoint" + (i + 1), spawnPointsParent.transform, -500 + 200 * i, 0, 10, 10).transform);

            // ---- the bins, left to right, LED blue until an item is sorted ----
            Sprite blue = Assets.Sprite("LEDBlue", 30, 30);
            foreach (string tag in s_Bins)
            {
                GameObject bin = UI(tag + "Bin", root.transform, -770 + 220 * junkStore.recyclingBins.Count, -330, 180, 240);
                bin.tag = tag;
                bin.Image(tag + "Bin");
                bin.Add<BoxCollider2D>().isTrigger = true;
                bin.Add<LanleLor.TooltipDemo.ReactToPointer>();
                RecyclingBinTB recyclingBin = bin.Add<RecyclingBinTB>();
                recyclingBin.ledIndicator = UI("LED", bin.transform, 0, 100, 30, 30).Image();
                recyclingBin.ledIndicator.sprite = recyclingBin.blueLED = blue;
                recyclingBin.ledIndicator.raycastTarget = false;
                recyclingBin.greenLED = Assets.Sprite("LEDGreen", 30, 30);
                recyclingBin.redLED = Assets.Sprite("LEDRed", 30, 30);
                junkStore.recyclingBins.Add(bin);
                if (tag != "Unrecyclable") junkStore.categories.Add(tag);
            }
            junkStore.tutorialItems = new List<int> { 101, 107 };

            junkStore.junkStoreAmbLoop = MainMenuScene.Sound("JunkStoreAmbLoop", audio, 30f);
            junkStore.junkStoreAmbLoop2 = MainMenuScene.Sound("JunkStoreAmbLoop2", audio, 30f);
            junkStore.junkStoreAmbLoop.loop = junkStore.junkStoreAmbLoop2.loop = true;
            junkStore.JunkStoreMusic = Assets.Clip("recycle 2", 120f);
            junkStore.ticketSpawnPoint = UI("TicketSpawnPoint", root.transform, 0, 200, 10, 10).transform;
            junkStore.mapButton = GameMap.MapButton(root.transform);
            result.ArrowSpawnPointMapButton = UI("ArrowSpawnPointMapButton", root.transform, 860, 420, 10, 10).transform;
            result.DisplayLastTutorialButton = junkStore.displayLastTutorialButton = LastTutorialButton(root.transform);
            GameMap.Hud(root.transform);

            junkStore.junkmanGreetingInfoPrefab = Prefab(() =>
            {
                GameObject go = TimedBox("JunkmanGreetingMessage", 0, 330, out TextMeshProUGUI text, out Image timer);
                JunkmanGreetingInfo greeting = go.Add<JunkmanGreetingInfo>();
                greeting.junkmanLineText = text;
                greeting.timerImage = timer;
                go.Add<Button>().onClick.AddPersistentListener(greeting, "FadeAndDestroyObject");
                return go;
            });

            junkStore.spawnPointsParent = spawnPointsParent;
            junkStore.spawnPoints = spawnPoints;
            return result;
        }
    }
}
