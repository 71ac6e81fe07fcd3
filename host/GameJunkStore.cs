// The junk store of the "Game" scene, "JunkStore" (the map's "Recycle Bin"), as its scene file would hold it:
// the stock's spawn points, the map button and the HUD. JunkStoreManager's fields point at these.
using System.Collections.Generic;
using UnityEngine;
using static Host.Builder;

namespace Host
{
    public class GameJunkStore
    {
        public GameObject Root;

        public static GameJunkStore Build(Transform canvas)
        {
            GameJunkStore result = new GameJunkStore();
            GameObject root = UI("JunkStore", canvas, 0, 0, 1920, 1080).Inactive();
            result.Root = root;
            root.Image("JunkStore");
            JunkStoreManager junkStore = root.Add<JunkStoreManager>();

            // ---- the day's stock, one item on each spawn point ----
            GameObject spawnPointsParent = UI("SpawnPoints", root.transform, 0, 0, 1200, 300);
            List<Transform> spawnPoints = new List<Transform>();
            for (int i = 0; i < 6; i++)
                spawnPoints.Add(UI("SpawnPoint" + (i + 1), spawnPointsParent.transform, -500 + 200 * i, 0, 10, 10).transform);

            junkStore.mapButton = GameMap.MapButton(root.transform);
            GameMap.Hud(root.transform);

            junkStore.spawnPointsParent = spawnPointsParent;
            junkStore.spawnPoints = spawnPoints;
            return result;
        }
    }
}
