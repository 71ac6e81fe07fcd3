// The map of the "Game" scene, as its prefab file would hold it (OpenMap.mapPrefab): the scrolling town
// (ScrollableParent) with one button per place, named as SwitchScenes compares them, and the arrows. Also the
// map's HUD copies and sounds on GameManagerTB, the prefabs the map opens (new-day and demolish panels,
// postcards, the hotel boss letter, the completion popups, the warning messages), and each place root's map
// button and HUD.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using TMPro;
using Coffee.UIEffects;
using static Host.Builder;

namespace Host
{
    public static class GameMap
    {
        /// <summary>The places on the map, left to right: name, x, y.</summary>
        static readonly (string name, float x, float y)[] s_Places =
        {
            ("Island1", -1100, 300), ("Island2", -1100, 40), ("Island3", -1100, -220),
            ("Beach", -800, -300), ("Beach Fair", -760, 100), ("Hotel", -480, 250), ("SeaShellMinigame", -480, -260),
            ("Shop", -200, -120), ("Workshop", -160, 200), ("Recycle Bin", 100, -260), ("Upgrade Shop", 120, 60),
            ("Electronics Store", 380, 260), ("LAW Store", 420, -60), ("Home", 700, 220), ("Quest Board", 700, -220),
            ("Hospital", 980, 200), ("TownSquare", 1000, -180),
        };

        /// <summary>OpenMap.mapPrefab: "Map", the screen's width; its ScrollableParent is wider and scrolls.</summary>
        public static GameObject MapPrefab()
        {
            return Prefab(() =>
            {
                GameObject map = UI("Map", null, 0, 0, 1920, 1080);
                map.Image("MapFrame");
                map.Add<Map>();
                ScrollMap scroll = map.Add<ScrollMap>();

                // 640 pixels wider than the 1920 map, so 320 hang off each side while centred;
                // ScrollMapByDrag is on this content.
                GameObject content = UI("ScrollableParent", map.transform, 0, 0, 2560, 1080);
                content.Add<ScrollMapByDrag>();
                GameObject background = UI("MapBackground", content.transform, 0, 0, 2560, 1080);
                // Kept for ScrollMap.mapBackground, set at the end.
                Image backgroundImage = background.Image("MapBackground");
                // A child of the map background, so it draws over it; raycastTarget off leaves
                // clicks to what lies beneath.
                GameObject clean = UI("CleanMapBackground", background.transform, 0, 0, 2560, 1080);
                clean.Image("CleanMapBackground").raycastTarget = false;
                clean.Group(0f);
                // At the hotel's spot, (-480, 250). Built before the places, so the hotel button
                // draws over it.
                GameObject sandCastle = UI("SandCastleParent", content.transform, -480, 250, 240, 180);
                sandCastle.Image("SandCastle").raycastTarget = false;
                sandCastle.Group(0f);
                // Each arrow spawn point is 120 pixels above its place: Workshop (-160, 200) to
                // 320, Shop (-200, -120) to 0, JunkStore over Recycle Bin (100, -260) to -140,
                // BeachFair over Beach Fair (-760, 100) to 220, and Beach (-800, -300) to -180.
                UI("ArrowSpawnPointWorkshop", content.transform, -160, 320, 10, 10);
                UI("ArrowSpawnPointShop", content.transform, -200, 0, 10, 10);
                UI("ArrowSpawnPointJunkStore", content.transform, 100, -140, 10, 10);
                UI("ArrowSpawnPointBeachFair", content.transform, -760, 220, 10, 10);
                UI("ArrowSpawnPointBeach", content.transform, -800, -180, 10, 10);

                // The places come after the backgrounds and spawn points, so they draw over them.
                foreach ((string name, float x, float y) in s_Places)
                {
                    GameObject place = UI(name, content.transform, x, y, 220, 160);
                    if (name == "Hotel")
                    {
                        // The demolition's dust, first child, shown while the hotel comes down.
                        GameObject effect = UI("HotelDemolishEffect", place.transform, 0, 0, 260, 200).Inactive();
                        effect.Image("HotelDemolishEffect").raycastTarget = false;
                    }
                    if (name == "Home")
                    {
                        // Home's alert, also made before the place's other children, sits at the
                        // upper right, (80, 70) on the 220 by 160 place, and starts inactive.
                        GameObject alert = UI("AlertHouse", place.transform, 80, 70, 40, 40).Inactive();
                        alert.Image("Alert").raycastTarget = false;
                    }
                    place.Image(name);
                    place.Add<Button>();
                    place.Add<SwitchScenes>();
                    place.Add<HoverAnimation>();
                    // Both effect components are added disabled.
                    place.Add<UIEffect>().enabled = false;
                    place.Add<UIEffectTweener>().enabled = false;
                    // At y -100 the tag hangs just below the 160-high place, whose bottom edge is
                    // at -80.
                    GameObject tag = UI("BuildingTag", place.transform, 0, -100, 200, 50);
                    tag.Group(0f);
                    Label("Text", tag.transform, name, 0, 0, 200, 50);
                    // A second Hotel check after the tag, so the icon and HotelDemolishCheck come
                    // after BuildingTag among the hotel's children.
                    if (name == "Hotel")
                    {
                        UI("Icon", place.transform, 0, 100, 50, 50).Image("HotelIcon").raycastTarget = false;
                        place.Add<HotelDemolishCheck>();
                    }
                }

                // Both arrows are 80 by 160, at x -900 and 900 on the map itself, not on the
                // scrolling content. They pass 128 and -128, opposite signs for opposite
                // directions.
                GameObject left = Arrow("LeftArrowButton", map.transform, scroll, -900, 128);
                GameObject right = Arrow("RightArrowButton", map.transform, scroll, 900, -128);

                // ScrollMap's fields are filled only after every child exists.
                scroll.mapBackground = backgroundImage;
                scroll.scrollableParent = content;
                scroll.leftArrowButton = left;
                scroll.rightArrowButton = right;
                return map;
            });
        }

        /// <summary>A map arrow: a click scrolls one step; held down, MapScrollButton keeps scrolling.</summary>
        static GameObject Arrow(string name, Transform map, ScrollMap scroll, float x, int amount)
        {
            GameObject go = UI(name, map, x, 0, 80, 160);
            go.Image(name);
            // The int is stored as the persistent listener's argument, so each arrow always calls
            // ScrollOnClick with its own fixed amount.
            go.Add<Button>().onClick.AddPersistentListener(scroll, "ScrollOnClick", amount);
            go.Add<MapScrollButton>();
            return go;
        }

        /// <summary>A place root's map button (Escape finds it by name too).</summary>
        public static GameObject MapButton(Transform root, float x = 860, float y = 300)
        {
            // The default (860, 300) is on the right side of a 1920 by 1080 root.
            GameObject mapButton = UI("MapButton", root, x, y, 140, 140);
            mapButton.Image("MapButton");
            mapButton.Group(1f);
            mapButton.Add<LanleLor.TooltipDemo.ReactToPointer>();
            OpenMap openMap = mapButton.Add<OpenMap>();
            // The button calls OpenMapOnClick on its own OpenMap, whose mapPrefab GameMap.Build
            // fills in later.
            mapButton.Add<Button>().onClick.AddPersistentListener(openMap, "OpenMapOnClick");
            return mapButton;
        }

        /// <summary>A place root's HUD, after its clickable objects: the map goes in just before DayInfo.</summary>
        public static void Hud(Transform root)
        {
            // Four panels 240 apart on y 480, near the top edge: x -820, -580, -340 and -100. Only
            // DayInfo gets a DayInfo component, and only GoldInfo gets Group(1f).
            GameObject dayInfo = Info("DayInfo", root, -820, "DayInfoText", 0);
            dayInfo.Add<DayInfo>();
            Info("GoldInfo", root, -580, "GoldAmountText", 20).Group(1f);
            Info("TicketInfo", root, -340, "TicketAmountText", 20);
            Info("SignatureInfo", root, -100, "SignatureAmountText", 20);
        }

        /// <summary>
        /// A HUD panel whose image shares its name. The text child is named by the text argument,
        /// so the same text names recur in every place's HUD and in the map copies.
        /// </summary>
        static GameObject Info(string name, Transform parent, float x, string text, float textX)
        {
            GameObject info = UI(name, parent, x, 480, 220, 70);
            info.Image(name).raycastTarget = false;
            // DayInfo passes textX 0 and centres its text; the others pass 20 and shift it right.
            Label(text, info.transform, "", textX, 0, 160, 60);
            return info;
        }

        /// <summary>What the map needs on GameManagerTB: the HUD copies shown over the map, its ambience, the
        /// tables it reads and the prefabs it opens. Runs after every place is built, so each place's map button
        /// gets the map.</summary>
        public static void Build(GameManagerTB game, Transform canvas, Transform audio)
        {
            GameObject map = MapPrefab();
            // One map prefab serves every OpenMap under the canvas. Passing true includes inactive
            // objects, and place roots such as BeachFair are built inactive, so their map buttons
            // are reached too.
            foreach (OpenMap openMap in canvas.GetComponentsInChildren<OpenMap>(true)) openMap.mapPrefab = map;

            // Copies of DayInfo, GoldInfo and TicketInfo with Hud's positions and text names,
            // placed directly under the canvas and starting inactive.
            game.dayInfoMap = Info("DayInfoMap", canvas, -820, "DayInfoText", 0).Inactive();
            game.goldInfoMap = Info("GoldInfoMap", canvas, -580, "GoldAmountText", 20).Inactive();
            game.ticketInfoMap = Info("TicketInfoMap", canvas, -340, "TicketAmountText", 20).Inactive();
            game.mapAmb1 = MainMenuScene.Sound("MapAmbLoop1", audio, 30f);
            game.mapAmb2 = MainMenuScene.Sound("MapAmbLoop2", audio, 30f);
            // Both ambience sources loop.
            game.mapAmb1.loop = game.mapAmb2.loop = true;

            game.quests = Assets.Table<QuestList>();
            // Each quest gets its images by Id: Id 3 gets "Quest3" and "QuestGray3".
            foreach (Quest quest in game.quests.quests)
            {
                quest.Image = Assets.Sprite("Quest" + quest.Id);
                quest.GrayImage = Assets.Sprite("QuestGray" + quest.Id);
            }
            game.hotelBossLines = Assets.Table<HotelBossLineList>();
            game.electronicsStoreUpgrades = Assets.Table<ElectronicsUpgradesList>();
            // Upgrades follow the same rule: "Upgrade" plus the Id.
            foreach (ElectronicsUpgrade upgrade in game.electronicsStoreUpgrades.upgrades) upgrade.Image = Assets.Sprite("Upgrade" + upgrade.Id);

            game.newDayWarningMessagePrefab = NewDayWarningPanel();
            game.demolishHotelPanelPrefab = DemolishHotelPanel();
            game.postcardPanelPrefab = PostcardPanel();
            game.hotelBossMessagePrefab = HotelBossMessage();
            // Two owner skeletons, the ordinary one and the hippie one, built with the same idle
            // and talk animations.
            game.hotelBossSkeletonDataAssets = new List<SkeletonDataAsset> { HotelOwnerSkeleton("HotelOwnerSkeletonData"), HotelOwnerSkeleton("HotelOwnerHippieSkeletonData") };
            game.blueThickDialogueBox = Assets.Sprite("BlueThickDialogueBox");
            game.timerBlue = Assets.Sprite("TimerBlue");
            game.timerBlueInside = Assets.Sprite("TimerBlueInside");
            game.beach1CompletePopupPrefab = Popup("Beach1CompletePopup", "The beach is clean!");
            game.whistleCompletePopupPrefab = Popup("WhistleIslandCompletePopup", "Whistle Island is clean!");
            game.tropicalCompletePopupPrefab = Popup("TropicalIslandCompletePopu", "Tropical Island is clean!");
            game.volcanoCompletePopupPrefab = Popup("VolcanicIslandCompletePopup", "Volcanic Island is clean!");
            game.townSquareUnlockedPopupPrefab = Popup("TownSquareUnlockedPopup", "The Town Square is open!");
            game.unlocksOnDayXWarningMessagePrefab = FloatingText("UnlocksOnDayXWarningMessage");
            game.lawStoreUnlockMessagePrefab = FloatingText("LawStoreUnlockMessage");
            game.hospitalUnlockMessagePrefab = FloatingText("HospitalUnlockMessage");
            // These two come from GamePrefabs.WarningMessage; the two below are timed messages
            // that a click closes through MessageTimer.
            game.availableInFullGameMessagePrefab = GamePrefabs.WarningMessage("AvailableInFullGameMessage", "Available in the full game");
            game.rangerPermitNeededMessagePrefab = GamePrefabs.WarningMessage("RangerPermitNeededMessage", "You need a ranger permit");
            game.youHaveNoItemsToSellMessagePrefab = TimedMessage("YouHaveNoItemsToSellMessage", "You have no items to sell!");
            game.youHaveAlreadySetUpStallMessagePrefab = TimedMessage("YouHaveAlreadySetUpStallMessage", "You have already set up the stall today!");
        }

        /// <summary>A message floating up from a map button, its text on the root (SwitchScenes sets it).</summary>
        static GameObject FloatingText(string name)
        {
            return Prefab(() =>
            {
                // The root is the label itself, at (0, 60), so SwitchScenes sets the text directly
                // on the root.
                TextMeshProUGUI text = Label(name, null, "", 0, 60, 400, 60);
                text.gameObject.Group(0f);
                text.gameObject.Add<FadeAndDestroyObject>();
                return text.gameObject;
            });
        }

        /// <summary>A popup over the map that its close button fades away.</summary>
        static GameObject Popup(string name, string message)
        {
            return Prefab(() =>
            {
                GameObject go = UI(name, null, 0, 0, 900, 500);
                go.Image(name);
                go.Group(0f);
                // The close button calls FadeAndDestroy on the popup's own FadeAndDestroyObject,
                // so the whole popup goes.
                FadeAndDestroyObject fade = go.Add<FadeAndDestroyObject>();
                Label("Text", go.transform, message, 0, 60, 800, 120);
                Button("CloseButton", go.transform, fade, "FadeAndDestroy", 0, -170, 200, 60);
                return go;
            });
        }

        /// <summary>A message on the map with a countdown before a click closes it (MessageTimer).</summary>
        static GameObject TimedMessage(string name, string message)
        {
            return Prefab(() =>
            {
                GameObject go = UI(name, null, 0, 0, 700, 220);
                go.Image(name);
                go.Group(0f);
                Label("Text", go.transform, message, 0, 20, 600, 120);
                MessageTimer timer = go.Add<MessageTimer>();
                // MessageTimer gets the filled inner image that TimerFill returns, not the ring
                // around it.
                timer.timerImage = TimerFill(go.transform, "Timer");
                go.Add<Button>().onClick.AddPersistentListener(timer, "FadeAndDestroyObject");
                return go;
            });
        }

        /// <summary>
        /// Builds a ring named by the caller with a filled "TimerInside" child and returns that
        /// child. At (300, -70) it lands in the lower right of a 700 by 220 message;
        /// HotelBossMessage uses the same offset on its 900 by 260 box.
        /// </summary>
        public static Image TimerFill(Transform parent, string name)
        {
            GameObject timer = UI(name, parent, 300, -70, 60, 60);
            timer.Image(name).raycastTarget = false;
            Image fill = UI("TimerInside", timer.transform, 0, 0, 60, 60).Image("TimerInside");
            fill.type = Image.Type.Filled;
            // Starts full; the Filled type is what makes fillAmount show.
            fill.fillAmount = 1f;
            fill.raycastTarget = false;
            return fill;
        }

        /// <summary>The hotel owner's portrait (and his hippie self, with the same animations).</summary>
        static SkeletonDataAsset HotelOwnerSkeleton(string name)
        {
            return SkeletonDataAsset.Create(name).AddAnimation("idle", 1f).AddAnimation("talk", 1f);
        }

        /// <summary>The hotel boss letter: the box (text, timer) first, the portrait second.</summary>
        static GameObject HotelBossMessage()
        {
            return Prefab(() =>
            {
                // The root sits 200 pixels below centre.
                GameObject go = UI("HotelBossMessage", null, 0, -200, 1100, 300);
                go.Group(0f);
                GameObject box = UI("Box", go.transform, 100, 0, 900, 260);
                box.Image("DialogueBox");
                TextMeshProUGUI text = Label("TutorialText", box.transform, "", 0, 20, 760, 200);
                // The MessageTimer is on the root while its image is inside the box; a click on
                // the root calls its FadeAndDestroyObject.
                MessageTimer timer = go.Add<MessageTimer>();
                timer.timerImage = TimerFill(box.transform, "Timer");
                GameObject portrait = UI("Portrait", go.transform, -450, 60, 240, 300);
                // The portrait starts on the "talk" animation.
                GamePrefabs.SkeletonChild("SkeletonGraphic (HotelOwner)", portrait.transform, HotelOwnerSkeleton("HotelOwnerSkeletonData"), "talk", 240, 300);
                // HotelBossMessageInfo is handed the box's text label, named "TutorialText".
                go.Add<HotelBossMessageInfo>().hotelBossLineText = text;
                go.Add<Button>().onClick.AddPersistentListener(timer, "FadeAndDestroyObject");
                return go;
            });
        }

        /// <summary>The new-day confirmation: its panel (first child) shows the reminders and the confirm button.</summary>
        static GameObject NewDayWarningPanel()
        {
            return Prefab(() =>
            {
                GameObject go = UI("NewDayWarningPanel", null, 0, 0, 1920, 1080);
                go.Image("Dim");
                go.Group(0f);
                GameObject panel = UI("Panel", go.transform, 0, 0, 800, 450);
                panel.Image("DialogueBox");
                Label("Text", panel.transform, "Start a new day?", 0, 150, 700, 80);
                GameObject container = UI("NotificationContainer", panel.transform, 0, 30, 700, 140);
                // Both notifications sit at the same spot in the container and start inactive.
                GameObject workshop = Label("WorkshopNotification", container.transform, "Items are waiting in the workshop", 0, 0, 700, 60).gameObject.Inactive();
                GameObject recycling = Label("RecyclingCenterNotification", container.transform, "Trash is waiting for the recycling center", 0, 0, 700, 60).gameObject.Inactive();
                // NewDayWarningPanel is on the panel, not the dimmed root.
                NewDayWarningPanel warning = panel.Add<NewDayWarningPanel>();
                warning.workshopNotification = workshop;
                warning.recyclingCenterNotification = recycling;
                warning.notificationContainer = container;
                // Built with no target because MapConfirmButton can only be added once the button
                // exists; it is then added to the button itself and made the listener's target.
                Button confirm = Button("MapConfirmButton", panel.transform, null, null, 0, -150, 240, 70);
                confirm.onClick.AddPersistentListener(confirm.gameObject.AddComponent<MapConfirmButton>(), "Confirm");
                return go;
            });
        }

        /// <summary>The demolition offer: accept brings the hotel down.</summary>
        static GameObject DemolishHotelPanel()
        {
            return Prefab(() =>
            {
                GameObject go = UI("DemolishHotelPanel", null, 0, 0, 1920, 1080);
                go.Image("Dim");
                go.Group(0f);
                GameObject box = UI("Box", go.transform, 0, 0, 800, 400);
                box.Image("DialogueBox");
                Label("Text", box.transform, "Demolish the hotel?", 0, 80, 700, 120);
                Button accept = Button("AcceptButton", box.transform, null, null, 0, -120, 240, 70);
                // The same pattern as the confirm button: the accept button's own component is the
                // listener's target.
                DemolishHotelAcceptButton demolish = accept.gameObject.AddComponent<DemolishHotelAcceptButton>();
                // It is given the whole dimmed root, not just the box.
                demolish.panel = go;
                accept.onClick.AddPersistentListener(demolish, "Demolish");
                return go;
            });
        }

        /// <summary>The postcards after the demolition, one after another, and the button closing them.</summary>
        static GameObject PostcardPanel()
        {
            List<GameObject> postcards = new List<GameObject>();
            for (int i = 0; i < 3; i++)
            {
                // x and n are copied per iteration so each lambda keeps its own card: cards 1, 2
                // and 3 at x -500, 0 and 500.
                float x = -500 + 500 * i;
                int n = i + 1;
                postcards.Add(Prefab(() =>
                {
                    // Every card is named "Postcard"; only its position and image tell it apart.
                    GameObject card = UI("Postcard", null, x, 0, 420, 300);
                    card.Image("Postcard" + n).raycastTarget = false;
                    card.Group(1f);
                    return card;
                }));
            }
            return Prefab(() =>
            {
                GameObject go = UI("PostcardPanel", null, 0, 0, 1920, 1080);
                go.Image("Dim");
                go.Group(0f);
                // The cards go in as a list of separate prefabs, not as children of the panel.
                go.Add<PostcardSequence>().postcards = postcards;
                Button close = Button("CloseButton", go.transform, null, null, 860, 460, 80, 80);
                // The close button sits at the top right, (860, 460), and calls ClosePanel on its
                // own PostcardPanelCloseButton.
                close.onClick.AddPersistentListener(close.gameObject.AddComponent<PostcardPanelCloseButton>(), "ClosePanel");
                return go;
            });
        }
    }
}
