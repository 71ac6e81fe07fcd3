// The player's home of the "Game" scene, "PlayerHome", as its scene file would hold it: the law and DIY upgrades
// on show (hidden until owned), the cork board with its quest alert, the NPC tracker board, the home's ambience
// and the HUD; and its prefabs: the quest board with its quest rows, the NPC tracker panel with its rows.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using static Host.Builder;

namespace Host
{
    /// <summary>
    /// Build makes an instance only to hand back three objects that GameScene passes on: Root
    /// becomes GameManagerTB's playerHomeParent, AlertQuestBoard becomes its alertQuestBoard, and
    /// DisplayLastTutorialButton joins the list of tutorial buttons.
    /// </summary>
    public class GamePlayerHome
    {
        public GameObject Root;
        public GameObject AlertQuestBoard;
        public GameObject DisplayLastTutorialButton;

        public static GamePlayerHome Build(Transform canvas)
        {
            GamePlayerHome result = new GamePlayerHome();
            GameObject root = UI("PlayerHome", canvas, 0, 0, 1920, 1080);
            result.Root = root;
            PlayerHomeManager home = root.Add<PlayerHomeManager>();
            // The background is created right after the root's PlayerHomeManager, so it is the
            // root's first child and draws beneath the upgrades, boards and HUD added after it.
            UI("Background", root.transform, 0, 0, 1920, 1080).Image("PlayerHomeBackground");

            // Five law upgrades, ids 1301 to 1305 inclusive, in a row 200 apart at y -250: id 1301
            // lands at x -800 and id 1305 at x 0. Each goes into PlayerHomeManager's lawUpgrades
            // in id order.
            for (int id = 1301; id <= 1305; id++)
                home.lawUpgrades.Add(Upgrade<LAWStoreUpgradeHomeVersionInfo>("LawUpgrade" + id, root.transform, id, -800 + 200 * (id - 1301), -250));
            // The three DIY upgrades, ids 1119 to 1121, all get the same position, 400,250, and go
            // into diyUpgrades in id order.
            for (int id = 1119; id <= 1121; id++)
                home.diyUpgrades.Add(Upgrade<DIYShopUpgradeHomeVersionInfo>("DIYUpgrade" + id, root.transform, id, 400, 250));

            GameObject corkBoard = UI("CorkBoard", root.transform, -400, 150, 400, 300);
            corkBoard.Image("CorkBoard");
            corkBoard.Add<CorkBoard>();
            GameObject alert = UI("AlertQuestBoard", corkBoard.transform, 170, 120, 50, 50);
            // The alert is a child of the cork board, so it moves and hides with it. Its picture
            // ignores raycasts, so clicks on that corner still reach the board's CorkBoard. It
            // starts off.
            alert.Image("Alert").raycastTarget = false;
            alert.Group(1f);
            alert.SetActive(false);
            result.AlertQuestBoard = alert;

            GameObject tracker = UI("NPCRelationTrackerBoard", root.transform, 50, 150, 300, 300);
            tracker.Image("NPCRelationTrackerBoard");
            tracker.Add<NPCRelationTrackerBoard>();

            home.homeAmb1 = GameDIYStore.Source("HomeAmb1", root.transform, 5f, false);
            home.homeAmb2 = GameDIYStore.Source("HomeAmb2", root.transform, 30f, true);
            home.PlayerHomeMusic = Assets.Clip("player home", 120f);
            // PlaceHud's return value is the only HUD object kept; GameScene adds it to the
            // tutorial buttons of every place.
            result.DisplayLastTutorialButton = GameDIYStore.PlaceHud(root.transform);
            // The home starts inactive. Transform.Find still finds children of an inactive object,
            // so GameScene's later lookup of SignatureInfo under this root works while it is off.
            root.SetActive(false);
            return result;
        }

        /// <summary>An upgrade on show: the object PlayerHomeManager hides or shows, its picture and tooltip.</summary>
        static GameObject Upgrade<T>(string name, Transform parent, int id, float x, float y) where T : MonoBehaviour
        {
            GameObject go = UI(name, parent, x, y, 180, 180);
            // The parent's image is fully transparent but still a raycast target, so hovering
            // anywhere in the 180x180 square reaches ReactToPointer. The child picture, with
            // raycasts off, is what shows the upgrade.
            go.Image().color = new Color(1f, 1f, 1f, 0f);
            go.Add<LanleLor.TooltipDemo.ReactToPointer>();
            Image picture = UI("Image", go.transform, 0, 0, 180, 180).Image();
            picture.raycastTarget = false;
            // Set assigns the component's id and upgradeImage fields by name, chained; the
            // returned object is what PlayerHomeManager's lists hold.
            go.Add<T>().Set("id", id).Set("upgradeImage", picture);
            return go;
        }

        /// <summary>A panel over the place: faded in by its opener, closed by its button (FadeAndDestroyObject).</summary>
        static GameObject Panel(string name, out Transform content)
        {
            // The parent is null: the panel is built as a root object for Prefab, not under the
            // canvas.
            GameObject go = UI(name, null, 0, 0, 1400, 900);
            go.Image(name);
            go.Group(0f);
            FadeAndDestroyObject fade = go.Add<FadeAndDestroyObject>();
            // Worked numbers: three fixed columns of 420-wide cells take 1260 of the content's
            // 1300. Cells are 180 high, so a fourth child starts a second row.
            GameObject grid = UI("Content", go.transform, 0, -20, 1300, 780);
            GridLayoutGroup layout = grid.Add<GridLayoutGroup>();
            layout.cellSize = new Vector2(420, 180);
            layout.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
            layout.constraintCount = 3;
            content = grid.transform;
            // The close button calls FadeAndDestroy on the panel's own FadeAndDestroyObject. At
            // 660,410 and 60 wide, it sits near the top-right of the 1400x900 panel.
            Button("CloseButton", go.transform, fade, "FadeAndDestroy", 660, 410, 60, 60);
            return go;
        }

        /// <summary>GameManagerTB.questBoardPanelPrefab: the quest board (QuestListPanel lists the quests).</summary>
        public static GameObject QuestBoardPanel()
        {
            return Prefab(() =>
            {
                GameObject go = Panel("QuestBoardPanel", out Transform content);
                // QuestListPanel receives the grid as content, so children placed under it are
                // laid out three to a row.
                go.Add<QuestListPanel>().content = content;
                return go;
            });
        }

        /// <summary>GameManagerTB.questPrefab: one quest, its progress and, when done, its claim button.</summary>
        public static GameObject QuestRow()
        {
            return Prefab(() =>
            {
                GameObject go = UI("Quest", null, 0, 0, 420, 180);
                go.Image("QuestCard");
                QuestInfo info = go.Add<QuestInfo>();
                info.questImage = UI("QuestImage", go.transform, -150, 20, 100, 100).Image();
                info.questImage.raycastTarget = false;
                info.questNameText = Label("QuestNameText", go.transform, "", 60, 60, 280, 40);
                info.questDescriptionText = Label("QuestDescriptionText", go.transform, "", 60, 10, 280, 60);
                info.rewardText = Label("RewardText", go.transform, "", -150, -60, 100, 40);
                info.progressText = Label("ProgressText", go.transform, "", 0, -60, 100, 40);
                // The button calls ClaimReward on this row's own QuestInfo. Only its GameObject is
                // kept, and it starts hidden.
                info.claimButton = Button("ClaimButton", go.transform, info, "ClaimReward", 130, -60, 140, 50).gameObject;
                info.claimButton.SetActive(false);
                return go;
            });
        }

        /// <summary>GameManagerTB.npcRelationTrackerBoardPanelPrefab: the town's people and their hearts.</summary>
        public static GameObject TrackerPanel()
        {
            return Prefab(() =>
            {
                GameObject go = Panel("NPCRelationshipTrackingPanel", out Transform content);
                go.Add<NPCRelationshipTrackingPanel>().content = content;
                return go;
            });
        }

        /// <summary>GameManagerTB.npcRelationshipListElementPrefab: a portrait, 7 hearts, the reward's tooltip and
        /// the signature stamp.</summary>
        public static GameObject TrackerRow()
        {
            return Prefab(() =>
            {
                GameObject go = UI("NPCRelationshipListElement", null, 0, 0, 420, 180);
                go.Image("NPCRelationshipListElement");
                NPCRelationshipListElementInfo info = go.Add<NPCRelationshipListElementInfo>();
                GameObject portrait = UI("NPCImage", go.transform, -150, 0, 110, 150);
                info.npcImage = portrait.Image();
                portrait.Add<LanleLor.TooltipDemo.ReactToPointer>();
                // Seven hearts at x = -50 + 40*i: Heart1 at -50 and Heart7 at 190. Each is 36
                // wide, leaving 4 between neighbours. Their names count from 1 while i counts from
                // 0, and heartProgressChildren holds them left to right.
                for (int i = 0; i < 7; i++)
                {
                    Image heart = UI("Heart" + (i + 1), go.transform, -50 + 40 * i, 30, 36, 36).Image("HeartEmpty");
                    heart.raycastTarget = false;
                    info.heartProgressChildren.Add(heart);
                }
                // fullHeart and hippieHotelOwnerPolaroid are sprites held by the info, not objects
                // on the row; the hearts themselves all start as HeartEmpty.
                info.fullHeart = Assets.Sprite("HeartFull");
                info.rewardInfoIcon = UI("RewardInfoIcon", go.transform, 170, -50, 50, 50);
                info.rewardInfoIcon.Image("RewardInfoIcon");
                info.rewardInfoIcon.Add<LanleLor.TooltipDemo.ReactToPointer>();
                info.hippieHotelOwnerPolaroid = Assets.Sprite("HippieHotelOwnerPolaroid");
                // The stamp neither blocks the pointer nor shows until something turns it on.
                info.signatureStamp = UI("SignatureStamp", go.transform, 100, -50, 80, 80);
                info.signatureStamp.Image("SignatureStamp").raycastTarget = false;
                info.signatureStamp.SetActive(false);
                return go;
            });
        }
    }
}
