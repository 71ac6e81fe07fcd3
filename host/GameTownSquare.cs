// The town square of the "Game" scene, "TownSquare", as its scene file would hold it: the two NPC spawn points,
// two drink points beside each, the fountain and the ambience, the map button and the HUD; and its prefabs: the
// NPC (picture, Spine body, chat and heart buttons), the chat message with its two answers, the max-heart popup
// and the drink. TownSquareManager's and GameManagerTB's fields point at these.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using TMPro;
using static Host.Builder;

namespace Host
{
    /// <summary>
    /// Like GameStore, this holds the built root and the last-tutorial button. Here the root is
    /// inactive from the moment it is created.
    /// </summary>
    public class GameTownSquare
    {
        public GameObject Root;
        public GameObject DisplayLastTutorialButton;

        /// <summary>The drinks, named as TownSquareManager picks them for each NPC.</summary>
        static readonly string[] s_Drinks = { "FairDrink", "RecycleDrink", "DIYDrink", "ElectronicDrink", "LawyerDrink", "NurseDrink", "HotelDrink" };

        /// <summary>
        /// Builds the square under canvas and its ambience under audio. It also assigns four
        /// templates to fields on game rather than on the square's own manager.
        /// </summary>
        public static GameTownSquare Build(GameManagerTB game, Transform canvas, Transform audio)
        {
            // Missing NPC pictures are filled in before anything else. NPC() reads
            // npc.TownSquareImage.name for every table entry, so this loop ensures each NPC has a
            // picture by then.
            foreach (NPC npc in Assets.Table<NPCList>().npcs)
            {
                if (npc.TownSquareImage == null) npc.TownSquareImage = Assets.Sprite("TownSquare" + npc.Name, 300, 500);
                if (npc.PortraitImage == null) npc.PortraitImage = Assets.Sprite("Portrait" + npc.Name, 240, 300);
            }

            GameTownSquare result = new GameTownSquare();
            // Because the root is already inactive, components added below do not run Awake until
            // the square is first activated.
            GameObject root = UI("TownSquare", canvas, 0, 0, 1920, 1080).Inactive();
            result.Root = root;
            root.Image("TownSquare");
            TownSquareManager square = root.Add<TownSquareManager>();

            UI("Fountain", root.transform, 0, 50, 400, 300).Image("Fountain").raycastTarget = false;
            // npcSpawnPoints is replaced by a fresh list. The two drink-point lists are appended
            // to as they are.
            square.npcSpawnPoints = new List<Transform>();
            for (int i = 1; i <= 2; i++)
            {
                // Spawn point 1 is at x = -500 and point 2 at x = 500, both at y = -100.
                float x = i == 1 ? -500 : 500;
                square.npcSpawnPoints.Add(UI("NPCSpawnPoint" + i, root.transform, x, -100, 10, 10).transform);
                List<Transform> drinkPoints = i == 1 ? square.drinkSpawnPoints1 : square.drinkSpawnPoints2;
                for (int j = 0; j < 2; j++)
                    drinkPoints.Add(UI("DrinkSpawnPoint" + i + (j == 0 ? "A" : "B"), root.transform, x + (j == 0 ? -120 : 120), -380, 10, 10).transform);
            }
            // Seven drink sprites at 60 by 90 are added in s_Drinks order, matching the size of
            // the Drink template below.
            foreach (string drink in s_Drinks) square.drinkSprites.Add(Assets.Sprite(drink, 60, 90));

            square.townSquareAmb1 = MainMenuScene.Sound("TownSquareAmb1", audio, 30f);
            square.townSquareAmb2 = MainMenuScene.Sound("TownSquareAmb2", audio, 30f);
            square.townSquareAmb3 = MainMenuScene.Sound("TownSquareAmb3", audio, 30f);
            square.townSquareAmbFountain = MainMenuScene.Sound("TownSquareAmbFountain", audio, 30f);
            square.TownSquareMusic = Assets.Clip("town square", 120f);
            GameMap.MapButton(root.transform);
            // One chained assignment gives the same button object to both the result and the
            // manager.
            result.DisplayLastTutorialButton = square.displayLastTutorialButton = LastTutorialButton(root.transform);
            GameMap.Hud(root.transform);

            game.townSquareNPCPrefab = NPC();
            game.townSquareNPCChatMessagePrefab = ChatMessage();
            game.maxHeartLevelPopupPrefab = MaxHeartLevelPopup();
            // The drink template has an Image with no sprite and raycastTarget off.
            game.drinkPrefab = Prefab(() =>
            {
                GameObject drink = UI("Drink", null, 0, 0, 60, 90);
                drink.Image().raycastTarget = false;
                return drink;
            });
            return result;
        }

        /// <summary>An NPC: its picture and Spine body (chosen by the picture's name), the chat button and, at seven
        /// hearts, the heart button in its place.</summary>
        static GameObject NPC()
        {
            // One skeleton per table NPC, named from its picture's name with idle and town
            // animations. Then comes a hippie hotel owner skeleton with idle only, so the list is
            // one longer than the NPC table.
            List<SkeletonDataAsset> skeletons = new List<SkeletonDataAsset>();
            foreach (NPC npc in Assets.Table<NPCList>().npcs)
                skeletons.Add(SkeletonDataAsset.Create(npc.TownSquareImage.name + "SkeletonData").AddAnimation("idle", 1f).AddAnimation("town", 1f));
            skeletons.Add(SkeletonDataAsset.Create("HotelOwnerHippieSkeletonData").AddAnimation("idle", 1f));
            List<Sprite> rewardSprites = new List<Sprite>();
            // Reward sprites are 700 by 450, the size of the MaxHeartLevelPanel in the popup
            // below, and follow table order.
            foreach (NPC npc in Assets.Table<NPCList>().npcs) rewardSprites.Add(Assets.Sprite("MaxHeartReward" + npc.Name, 700, 450));
            // Both lists are built before the Prefab call and assigned to the template's info
            // component.
            return Prefab(() =>
            {
                GameObject go = UI("TownSquareNPC", null, 0, 0, 300, 500);
                TownSquareNPCInfo info = go.Add<TownSquareNPCInfo>();
                info.npcImage = go.Image();
                go.Add<LanleLor.TooltipDemo.ReactToPointer>();
                // The Spine child gets no skeleton data here and starts on idle.
                info.skeletonGraphic = GamePrefabs.SkeletonChild("SkeletonGraphic", go.transform, null, "idle", 300, 500);
                // Both buttons sit at the same spot, 250 right of centre, at the same size. Null
                // target and method are passed, and the listener is added afterwards, so each
                // click carries an argument: Chat or Heart, to the same Interact method.
                Button("ChatButton", go.transform, null, null, 250, 0, 120, 120).onClick.AddPersistentListener(info, "Interact", "Chat");
                Button("HeartButton", go.transform, null, null, 250, 0, 120, 120).onClick.AddPersistentListener(info, "Interact", "Heart");
                info.animations = skeletons;
                info.rewardPopupSprites = rewardSprites;
                return go;
            });
        }

        /// <summary>The NPC's message over the square: a click on the screen closes it once its timer has run out
        /// (not in a chat, which waits for one of its two answers).</summary>
        static GameObject ChatMessage()
        {
            return Prefab(() =>
            {
                // The message covers the full screen and starts visible (group at 1).
                GameObject go = UI("TownSquareNPCChatMessage", null, 0, 0, 1920, 1080);
                go.Group(1f);
                TownSquareNPCChatMessageInfo info = go.Add<TownSquareNPCChatMessageInfo>();
                GameObject skipper = UI("Skipper", go.transform, 0, 0, 1920, 1080);
                skipper.Image("Dim");
                // The full-screen Dim skipper is a Button whose click calls the info component's
                // FadeAndDestroyObject method.
                skipper.Add<Button>().onClick.AddPersistentListener(info, "FadeAndDestroyObject");
                // The dialogue box is offset right and down, leaving room for the NPC picture at x
                // = -600 to its left.
                GameObject box = UI("Box", go.transform, 100, -250, 1000, 300);
                box.Image("DialogueBox").raycastTarget = false;
                info.npcNameText = Label("NPCNameText", box.transform, "", -300, 110, 300, 50);
                info.npcMessageText = Label("NPCMessageText", box.transform, "", 0, 10, 900, 150);
                info.timerImage = GameMap.TimerFill(box.transform, "Timer");
                info.npcImage = UI("NPCImage", go.transform, -600, -200, 240, 300).Image();
                info.npcImage.raycastTarget = false;
                // The NPC's Spine child sits on the NPC picture and starts on idle with no
                // skeleton data.
                info.npcSkeletonGraphic = GamePrefabs.SkeletonChild("SkeletonGraphic (NPC)", info.npcImage.transform, null, "idle", 240, 300);
                info.orderSpawnPoint = UI("OrderSpawnPoint", go.transform, 0, 100, 10, 10).transform;
                // OrderResponses is an empty, inactive placeholder.
                info.orderResponses = UI("OrderResponses", go.transform, 0, 0, 10, 10).Inactive();
                // The answers start inactive and at group 0. Good sits 50 above their centre and
                // Bad 50 below.
                GameObject answers = UI("ChatResponses", go.transform, 300, 50, 600, 200).Inactive();
                answers.Group(0f);
                Button good = Button("GoodResponseButton", answers.transform, null, null, 0, 50, 560, 80);
                // Both answers call Respond on the same info component, told apart by the string
                // argument.
                good.onClick.AddPersistentListener(info, "Respond", "Good");
                info.goodResponseText = Label("Text", good.transform, "", 0, 0, 540, 70);
                Button bad = Button("BadResponseButton", answers.transform, null, null, 0, -50, 560, 80);
                bad.onClick.AddPersistentListener(info, "Respond", "Bad");
                info.badResponseText = Label("Text", bad.transform, "", 0, 0, 540, 70);
                info.chatResponses = answers;
                info.skipperImage = skipper;
                return go;
            });
        }

        /// <summary>The popup at seven hearts: the reward's picture and text, and the accept button that closes it.</summary>
        static GameObject MaxHeartLevelPopup()
        {
            return Prefab(() =>
            {
                GameObject go = UI("MaxHeartLevelPopup", null, 0, 0, 1920, 1080);
                go.Image("Dim");
                go.Group(0f);
                // The popup starts transparent over a full-screen Dim picture, with its fade
                // component on the root.
                FadeAndDestroyObject fade = go.Add<FadeAndDestroyObject>();
                GameObject panel = UI("MaxHeartLevelPanel", go.transform, 0, 0, 700, 450);
                panel.Image();
                Label("RewardText", panel.transform, "", 0, 60, 600, 150);
                Button accept = Button("AcceptButton", panel.transform, null, null, 0, -150, 240, 70);
                // Persistent listeners run in the order they are added, so the reward button's
                // OnClick runs before the popup fades and destroys itself.
                accept.onClick.AddPersistentListener(accept.gameObject.AddComponent<MaxHeartRewardAcceptButton>(), "OnClick");
                accept.onClick.AddPersistentListener(fade, "FadeAndDestroy");
                return go;
            });
        }
    }
}
