// The beach fair of the "Game" scene, "BeachFair", as its scene file would hold it: the fair's background, the
// ticket vendor, the map and last-tutorial buttons, the day/gold/ticket HUD and the confetti; BeachFairManager
// puts the day's booth (GameBeachFairBooths) up under it. Also the fair's prefabs GameManagerTB holds: the
// no-tickets message and the seashell board opened from the map.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using TMPro;
using static Host.Builder;

namespace Host
{
    public class GameBeachFair
    {
        /// <summary>
        /// The inactive "BeachFair" object that Build returns; it holds the BeachFairManager and
        /// every child built below.
        /// </summary>
        public GameObject Root;
        /// <summary>
        /// The same object Build hands to fair.displayLastTutorialButton, kept on the result so
        /// callers outside the fair can reach it as well.
        /// </summary>
        public GameObject DisplayLastTutorialButton;

        /// <summary>
        /// The seashell board is 4 by 4, so this counts both its tiles and its shell levels: tiles
        /// "Tile1".."Tile16" and shell prefabs "1".."16".
        /// </summary>
        const int BoardSize = 16;

        public static GameBeachFair Build(Transform canvas)
        {
            GameBeachFair result = new GameBeachFair();
            // Built inactive, covering the full 1920 by 1080 canvas.
            GameObject root = UI("BeachFair", canvas, 0, 0, 1920, 1080).Inactive();
            result.Root = root;
            BeachFairManager fair = root.Add<BeachFairManager>();
            // Children draw in sibling order, so the background, made first, lies under everything
            // built after it.
            UI("Background", root.transform, 0, 0, 1920, 1080).Image("BeachFairBackground");

            GameObject vendor = UI("TicketVendor", root.transform, -820, -150, 200, 240);
            vendor.Image("TicketVendor");
            TicketVendor seller = vendor.Add<TicketVendor>();
            // The vendor's button calls SellTicket on the vendor's own TicketVendor component.
            vendor.Add<Button>().onClick.AddPersistentListener(seller, "SellTicket");

            GameObject mapButton = GameMap.MapButton(root.transform);

            GameObject lastTutorial = LastTutorialButton(root.transform);
            result.DisplayLastTutorialButton = lastTutorial;

            // The HUD comes after the map and last-tutorial buttons, as GameMap.Hud expects of a
            // place root.
            GameMap.Hud(root.transform);

            // Made after the HUD, the full-screen confetti draws on top of it; freeze holds the
            // Spine animation still.
            SkeletonGraphic confetti = GamePrefabs.SkeletonChild("Confetti", root.transform,
                SkeletonDataAsset.Create("ConfettiSkeletonData").AddAnimation("animation", 2f), null, 1920, 1080);
            confetti.freeze = true;

            fair.mapButton = mapButton;
            fair.confetti = confetti;
            fair.displayLastTutorialButton = lastTutorial;
            fair.beachFairMusic = Assets.Clip("beach_fair", 120f);
            // Seven booths in this order. The wheel in this list and the tutorial wheel below come
            // from the same builder and differ only in their root name.
            fair.minigamePrefabs = new List<GameObject>
            {
                GameBeachFairBooths.Coconut(), GameBeachFairBooths.Fishing(), GameBeachFairBooths.FruitCollector(),
                GameBeachFairBooths.OysterShuffle(), GameBeachFairBooths.ShootADuck(), GameBeachFairBooths.SlotMachine(),
                GameBeachFairBooths.WheelOfFortune("WheelOfFortuneMinigame"),
            };
            fair.tutorialMinigamePrefab = GameBeachFairBooths.WheelOfFortune("WheelOfFortuneMinigameTutorialVersion");
            return result;
        }

        /// <summary>GameManagerTB.youHaveNoItemsTicketsMessagePrefab: a message with a countdown; a click closes it then.</summary>
        public static GameObject NoTicketsMessage()
        {
            return Prefab(() =>
            {
                GameObject go = UI("YouHaveNoTicketsMessagePrefab", null, 0, 0, 520, 160);
                go.Image("YouHaveNoTicketsMessage");
                go.Group(0f);
                Label("Text", go.transform, "You have no tickets!", 0, 10, 480, 80);
                // At (220, -50) on the 520 by 160 message, the timer sits in its lower right.
                Image timer = UI("Timer", go.transform, 220, -50, 40, 40).Image("Timer");
                // Filled type makes a fillAmount on the image visible; raycastTarget off lets
                // clicks through to the message's own button.
                timer.type = Image.Type.Filled;
                timer.raycastTarget = false;
                MessageTimer message = go.Add<MessageTimer>();
                message.timerImage = timer;
                go.Add<Button>().onClick.AddPersistentListener(message, "FadeAndDestroyObject");
                return go;
            });
        }

        /// <summary>GameManagerTB.seaShellMinigamePanelPrefab: the seashell board, opened over the map. Its shells are
        /// the prefabs "1".."16" (one sprite a level); a tile click spawns a level 1-4 shell.</summary>
        public static GameObject SeaShellPanel()
        {
            List<GameObject> shells = new List<GameObject>();
            for (int level = 1; level <= BoardSize; level++)
            {
                // Copied into a loop-local string so each lambda keeps its own level even if
                // Prefab runs it after the loop has moved on; the for variable itself is shared by
                // all iterations.
                string name = level.ToString();
                shells.Add(Prefab(() =>
                {
                    GameObject shell = UI(name, null, 0, 0, 90, 90);
                    shell.tag = "SeaShell";
                    shell.Image("SeaShell" + name);
                    shell.Group(1f);
                    shell.Add<Draggable>();
                    return shell;
                }));
            }
            // The 16 shell prefabs are made once, outside this lambda, so every panel built from
            // it gets the same list.
            return Prefab(() =>
            {
                GameObject go = UI("SeaShellMinigamePanel", null, 0, 0, 1000, 900);
                go.Image("SeaShellMinigamePanel");
                go.Group(0f);
                MergeMinigameManager manager = go.Add<MergeMinigameManager>();
                GameObject tiles = UI("Tiles", go.transform, 0, -20, 480, 480);
                for (int i = 0; i < BoardSize; i++)
                {
                    // Column is i % 4 and row is i / 4, 120 pixels apart with 110-pixel tiles,
                    // leaving 10-pixel gaps. Tile index 5 is column 1, row 1, at (-60, 60); the
                    // grid spans -180..180 inside the 480-pixel Tiles parent.
                    GameObject tile = UI("Tile" + (i + 1), tiles.transform, -180 + 120 * (i % 4), 180 - 120 * (i / 4), 110, 110);
                    tile.Image("SeaShellTile");
                    tile.Add<MergeMinigameTile>();
                }
                Label("MovesLeftLabel", go.transform, "Moves", -120, 340, 160, 50);
                manager.movesLeftText = Label("MovesLeftText", go.transform, "", 40, 340, 100, 50);
                manager.tilesParent = tiles.transform;
                manager.seaShells = shells;
                // Both buttons call methods on the panel's MergeMinigameManager: ClosePanel and
                // InfoButtonOnClick.
                Button("ClosePanel", go.transform, manager, "ClosePanel", 440, 390, 80, 80);
                Button("InfoButton", go.transform, manager, "InfoButtonOnClick", 340, 390, 80, 80);
                return go;
            });
        }
    }
}
