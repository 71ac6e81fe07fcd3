// The workshop of the "Game" scene, "Home" (the map's "Workshop"), as its scene file would hold it: the
// drying slots, the treasure bag the beach's finds come back in, the map button and the HUD. HomeManager's
// fields point at these.
using System.Collections.Generic;
using UnityEngine;
using static Host.Builder;

namespace Host
{
    public class GameWorkshop
    {
        public GameObject Root;
        public List<GameObject> DryingSlots = new List<GameObject>();

        public static GameWorkshop Build(Transform canvas)
        {
            GameWorkshop result = new GameWorkshop();
            GameObject root = UI("Home", canvas, 0, 0, 1920, 1080).Inactive();
            result.Root = root;
            root.Image("Workshop");
            HomeManager home = root.Add<HomeManager>();

            for (int i = 0; i < 3; i++)
                result.DryingSlots.Add(UI("DryingSlot" + (i + 1), root.transform, -700 + 160 * i, 250, 120, 120));

            GameObject treasureBag = UI("TreasureBag", root.transform, 700, -380, 140, 180);
            treasureBag.Image("TreasureBag");

            home.mapButton = GameMap.MapButton(root.transform);
            GameMap.Hud(root.transform);

            home.treasureBag = treasureBag;
            return result;
        }
    }
}
