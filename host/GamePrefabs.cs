// The "Game" scene's prefabs, as Unity would load them from prefab files: templates kept out of the scene until
// a script instantiates them (the buried item, sea creatures, the tutorial pop-up and its arrow, the HUD's change
// indicators and warning messages, the discovery notification), and the Spine skeleton data the scene plays.
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using TMPro;
using static Host.Builder;

namespace Host
{
    public static class GamePrefabs
    {
        // ---- Spine skeleton data (the art is missing: names, lengths and events only) ----

        /// <summary>The transition curtain: every animation covers the screen and fires "transition" halfway.</summary>
        public static SkeletonDataAsset CurtainSkeleton()
        {
            return SkeletonDataAsset.Create("CurtainSkeletonData")
                .AddAnimation("wave-1", 2f, ("transition", 1f))
                .AddAnimation("bubbles2", 2f, ("transition", 1f))
                .AddAnimation("Leaf", 2f, ("transition", 1f));
        }

        /// <summary>The shovel: idle, and the looping dig with a "dig" event per stroke; the upgrade skins.</summary>
        public static SkeletonDataAsset ShovelSkeleton()
        {
            return SkeletonDataAsset.Create("ShovelSkeletonData")
                .AddAnimation("idle", 1f)
                .AddAnimation("active2", 0.5f, ("dig", 0.25f))
                .AddSkin("better").AddSkin("even-better").AddSkin("Shovultra");
        }

        /// <summary>The tutorial's guide: the states TutorialMessageList's CharacterState names.</summary>
        public static SkeletonDataAsset GuideSkeleton()
        {
            return SkeletonDataAsset.Create("GuideSkeletonData")
                .AddAnimation("talk", 1f)
                .AddAnimation("happy", 1f)
                .AddAnimation("think", 1f);
        }

        public static SkeletonDataAsset GuideShrugSkeleton()
        {
            return SkeletonDataAsset.Create("GuideShrugSkeletonData").AddAnimation("shrug", 1f);
        }

        public static SkeletonDataAsset SonarSkeleton()
        {
            return SkeletonDataAsset.Create("SonarScannerSkeletonData").AddAnimation("idle", 1f).AddAnimation("active", 1f);
        }

        public static SkeletonDataAsset CreatureSkeleton(string name)
        {
            return SkeletonDataAsset.Create(name + "SkeletonData").AddAnimation("idle", 1f).AddAnimation("crazy", 0.5f);
        }

        static SkeletonGraphic Skeleton(GameObject go, SkeletonDataAsset data, string startingAnimation)
        {
            SkeletonGraphic graphic = go.Add<SkeletonGraphic>();
            graphic.skeletonDataAsset = data;
            graphic.startingAnimation = startingAnimation;
            graphic.startingLoop = true;
            graphic.raycastTarget = false;
            return graphic;
        }

        /// <summary>A Spine object: a UI child playing its starting animation.</summary>
        public static SkeletonGraphic SkeletonChild(string name, Transform parent, SkeletonDataAsset data, string startingAnimation, float w = 100, float h = 100)
        {
            return Skeleton(UI(name, parent, 0, 0, w, h), data, startingAnimation);
        }

        // ---- the beach ----

        /// <summary>ItemSpawner.itemPrefab: a find, buried in a dig spot or lying on the sand. BeachItemInfo
        /// fills it from its BeachItem in Start (sprite, size, colliders, tooltip).</summary>
        public static GameObject BeachItem()
        {
            return Prefab(() =>
            {
                GameObject go = UI("BeachItem", null, 0, 0, 100, 100);
                go.tag = "BeachItem";
                Image image = go.Image();
                go.Group(1f);
                Shadow shadow = go.Add<Shadow>();
                shadow.effectColor = new Color(0f, 0f, 0f, 0f);
                shadow.effectDistance = new Vector2(6f, -6f);
                go.Add<BoxCollider2D>().isTrigger = true;
                Rigidbody2D body = go.Add<Rigidbody2D>();
                body.bodyType = RigidbodyType2D.Kinematic;
                go.Add<LanleLor.TooltipDemo.ReactToPointer>();

                Material brush = new Material(BrushShader.Register());
                GameObject rust = PaintLayer("RustLayer", go.transform, brush).Inactive();
                GameObject sand = PaintLayer("SandLayer", go.transform, brush);
                GameObject wet = UI("WetIcon", go.transform, 40, 40, 30, 30).Inactive();
                wet.Image("WetIcon").raycastTarget = false;

                BeachItemInfo info = go.Add<BeachItemInfo>();
                info.itemImage = image;
                info.rustLayer = rust.transform;
                info.sandLayer = sand.transform;
                info.isDraggable = true;
                return go;
            });
        }

        /// <summary>A find's sand or rust: a layer the workshop's tools erase (PaintingManager with the brush).</summary>
        static GameObject PaintLayer(string name, Transform item, Material brush)
        {
            GameObject layer = UI(name, item, 0, 0, 100, 100);
            layer.tag = name;
            RawImage raw = layer.Add<RawImage>();
            raw.raycastTarget = false;
            layer.Add<BoxCollider2D>().isTrigger = true;
            layer.Group(1f);
            PaintingManager painting = layer.Add<PaintingManager>();
            painting.paintCanvas = raw;
            painting.brushMaterial = brush;
            painting.resolution = 32;
            return layer;
        }

        /// <summary>A sea creature ItemSpawner scatters on the sand (TrashItem): back to the tide, or, injured, to
        /// the rescue bag. With animated, its first two children are Spine overlays.</summary>
        public static GameObject SeaCreature(string name, bool animated)
        {
            return Prefab(() =>
            {
                GameObject go = UI(name, null, 0, 0, 160, 160);
                go.Image(name);
                go.Group(1f);
                Shadow shadow = go.Add<Shadow>();
                shadow.effectColor = new Color(0f, 0f, 0f, 0f);
                go.Add<BoxCollider2D>().isTrigger = true;
                Rigidbody2D body = go.Add<Rigidbody2D>();
                body.bodyType = RigidbodyType2D.Kinematic;
                go.Add<LanleLor.TooltipDemo.ReactToPointer>();
                if (animated)
                {
                    SkeletonDataAsset data = CreatureSkeleton(name);
                    SkeletonChild("SkeletonGraphic (" + name + ")", go.transform, data, "idle", 160, 160);
                    SkeletonChild("SkeletonGraphic (" + name + "Eyes)", go.transform, data, "idle", 160, 160);
                }
                GameObject alert = UI("Alert", go.transform, 50, 60, 40, 40).Inactive();
                alert.Image("Alert").raycastTarget = false;
                TrashItem item = go.Add<TrashItem>();
                item.alert = alert;
                return go;
            });
        }

        // ---- tutorials ----

        /// <summary>TutorialManagerTB.tutorialPrefab: the guide, the message, and the countdown before it can
        /// be closed (a click on it closes it then).</summary>
        public static GameObject TutorialMessage()
        {
            return Prefab(() =>
            {
                GameObject go = UI("TutorialMessage", null, 0, -300, 1100, 300);
                go.Image("TutorialPanel");
                go.Group(0f);

                GameObject character = UI("Character", go.transform, -450, 60, 240, 300);
                SkeletonChild("SkeletonGraphic (Guide)", character.transform, GuideSkeleton(), null, 240, 300).gameObject.SetActive(false);
                SkeletonChild("SkeletonGraphic (GuideShrug)", character.transform, GuideShrugSkeleton(), null, 240, 300).gameObject.SetActive(false);

                TextMeshProUGUI text = Label("Text", go.transform, "", 90, 0, 800, 220);

                GameObject timer = UI("Timer", go.transform, 500, -100, 60, 60);
                Image timerImage = timer.Image("Timer");
                timerImage.type = Image.Type.Filled;
                timerImage.fillAmount = 1f;
                timerImage.raycastTarget = false;
                GameObject arrow = UI("TimerArrow", go.transform, 500, -100, 60, 60);
                arrow.Image("TimerArrow").raycastTarget = false;
                arrow.Group(0f);

                TutorialInfo info = go.Add<TutorialInfo>();
                info.tutorialText = text;
                info.timerImage = timerImage;
                info.timerArrow = arrow;
                info.character = character;
                info.skipDuration = 2f;

                Button close = go.Add<Button>();
                close.onClick.AddPersistentListener(info, "FadeAndDestroyObject");
                return go;
            });
        }

        /// <summary>GameManagerTB.tutorialArrowPrefab: the bobbing arrow over the next thing to use.</summary>
        public static GameObject TutorialArrow()
        {
            return Prefab(() =>
            {
                GameObject go = UI("TutorialArrowTB", null, 0, 0, 60, 80);
                go.Image("TutorialArrow").raycastTarget = false;
                go.Group(1f);
                go.Add<FadeAndDestroyObject>();
                return go;
            });
        }

        // ---- HUD indicators and messages ----

        /// <summary>The "+100" floating under the gold label (its TMP text on the root).</summary>
        public static GameObject GoldAmountChangeIndicator()
        {
            return Prefab(() =>
            {
                TextMeshProUGUI text = Label("GoldAmountChangeIndicator", null, "", 0, -40, 160, 40);
                text.gameObject.Group(1f);
                text.gameObject.Add<FadeAndDestroyObject>();
                return text.gameObject;
            });
        }

        /// <summary>A change shown where it happened: hidden at first, its text on the first child.</summary>
        public static GameObject InPlaceChangeIndicator(string name)
        {
            return Prefab(() =>
            {
                GameObject go = UI(name, null, 0, 0, 100, 100);
                go.Group(0f);
                go.Add<FadeAndDestroyObject>();
                Label("Text", go.transform, "", 0, 0, 160, 40);
                return go;
            });
        }

        /// <summary>A short warning popping over something (GameManagerTB.DisplayWarningMessage).</summary>
        public static GameObject WarningMessage(string name, string message)
        {
            return Prefab(() =>
            {
                GameObject go = UI(name, null, 0, 60, 320, 80);
                go.Image(name).raycastTarget = false;
                go.Group(0f);
                go.Add<FadeAndDestroyObject>();
                Label("Text", go.transform, message, 0, 0, 300, 70);
                return go;
            });
        }

        /// <summary>The card that slides in when a find is new (DigSpot): the item and its collection.</summary>
        public static GameObject DiscoveryNotification()
        {
            return Prefab(() =>
            {
                GameObject go = UI("DiscoveryNotification", null, 0, 0, 360, 120);
                go.Image("DiscoveryNotification");
                go.Group(1f);
                DiscoveryNotificationInfo info = go.Add<DiscoveryNotificationInfo>();
                GameObject icon = UI("ItemImage", go.transform, -120, 0, 90, 90);
                info.itemImage = icon.Image();
                info.itemImage.raycastTarget = false;
                info.itemNameText = Label("ItemNameText", go.transform, "", 50, 20, 240, 40);
                info.collectionNameText = Label("CollectionNameText", go.transform, "", 50, -25, 240, 40);
                return go;
            });
        }
    }
}
