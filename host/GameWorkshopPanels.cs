// The workshop's restoration minigame panels, as Unity would load them from prefab files: templates that a
// tool's OpenMinigamePanel instantiates under "Home". Each is a full-screen panel (CanvasGroup at 0, a raycast
// image, a CloseButton) with its minigame manager on the root, so the manager starts before its tools. Tools
// that follow the pointer sit directly on the panel, in the canvas's frame (Blower.cs:113, RustSpray.cs:198).
// Brush sizes clear an item in a few strokes: a tool about as wide as the item's paint layer reaches its corners.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using static Host.Builder;

namespace Host
{
    /// <summary>
    /// Static builders for the workshop minigame panel templates. Each public method wraps its
    /// whole panel in one Prefab call.
    /// </summary>
    public static class GameWorkshopPanels
    {
        /// <summary>A panel's root: full screen, transparent at first, catching the clicks under it.</summary>
        static GameObject Panel(string name)
        {
            // The panel's picture shares the panel's name, such as BlowerMinigamePanel.
            GameObject go = UI(name, null, 0, 0, 1920, 1080);
            go.Image(name);
            go.Group(0f);
            return go;
        }

        static CloseButton Close(GameObject panel)
        {
            // At 860, 440 the 80-unit button's edges reach x = 900 and y = 480, leaving 60 units
            // to the right and top edges of the 1920 by 1080 panel.
            GameObject go = UI("CloseButton", panel.transform, 860, 440, 80, 80);
            go.Image("CloseButton");
            CloseButton close = go.Add<CloseButton>();
            // The Button added here calls the CloseButton component's ClosePanel on the same
            // object.
            go.Add<Button>().onClick.AddPersistentListener(close, "ClosePanel");
            return close;
        }

        static Image Picture(string name, Transform parent, float x, float y, float w, float h, bool raycast = false)
        {
            // The picture's sprite shares the object's name, and raycasts are off unless the
            // caller asks for them.
            Image image = UI(name, parent, x, y, w, h).Image(name);
            image.raycastTarget = raycast;
            return image;
        }

        static GameObject Trigger(string name, Transform parent, float x, float y, float w, float h)
        {
            GameObject go = UI(name, parent, x, y, w, h);
            // The object is tagged with its own name, so every name passed here must be a defined
            // Unity tag or setting the tag throws.
            go.tag = name;
            go.Add<BoxCollider2D>().isTrigger = true;
            return go;
        }

        static Image Filled(string name, Transform parent, float x, float y, float w, float h, Image.FillMethod method)
        {
            Image image = Picture(name, parent, x, y, w, h);
            image.type = Image.Type.Filled;
            image.fillMethod = method;
            // Filled images start empty at fillAmount 0.
            image.fillAmount = 0f;
            return image;
        }

        /// <summary>W4: the blower over the copy's SandLayer; a brush (DraggableTool) beside it.</summary>
        public static GameObject Blower(GameObject itemPrefab)
        {
            return Prefab(() =>
            {
                GameObject panel = Panel("BlowerMinigamePanel");
                // The manager goes on the root before any tool below is built.
                BlowerMinigameManager manager = panel.Add<BlowerMinigameManager>();
                manager.itemPrefab = itemPrefab;
                // The find appears 50 above the centre, the same spot other panels use for their
                // copy or target.
                manager.itemSpawnPoint = UI("ItemSpawnPoint", panel.transform, 0, 50, 10, 10).transform;
                manager.blowerUpgrade = Assets.Sprite("BlowerUpgrade");

                GameObject progress = UI("PaintProgress", panel.transform, 0, 400, 400, 40);
                PaintProgressUI progressUI = progress.Add<PaintProgressUI>();
                progressUI.progressBar = Filled("ProgressBar", progress.transform, 0, 0, 400, 40, Image.FillMethod.Horizontal);
                // The bar spans x = -200 to 200, so the 120-wide percentage label centred at 260
                // spans 200 to 320, flush with its right end.
                progressUI.percentageText = Label("PercentageText", progress.transform, "", 260, 0, 120, 40);

                CloseButton close = Close(panel);
                GameObject brush = UI("Brush", panel.transform, -450, -250, 100, 100);
                brush.Image("Brush");
                DraggableTool tool = brush.Add<DraggableTool>();
                tool.isEraser = true;
                // The brush is an eraser at 1.5 brush scale.
                tool.brushScale = 1.5f;

                GameObject blowerObject = UI("Blower", panel.transform, 450, -250, 160, 160);
                blowerObject.Image("Blower");
                blowerObject.Group(1f);
                // The air's reach: twice the find's paint layer, so a pass near the find clears most of it.
                GameObject indicatorObject = UI("BlowerIndicator", blowerObject.transform, 0, 0, 200, 200).Inactive();
                // The air picture starts at group 0 inside the inactive indicator, so it stays
                // unseen until both are turned on.
                GameObject air = UI("Air", indicatorObject.transform, 0, 0, 200, 200);
                air.Image("BlowerAir").raycastTarget = false;
                air.Group(0f);
                indicatorObject.Add<BoxCollider2D>().isTrigger = true;
                // Unity reports 2D trigger contacts only when at least one side has a Rigidbody2D.
                // A kinematic body provides that without letting physics move the indicator.
                indicatorObject.Add<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                BlowerIndicator indicator = indicatorObject.Add<BlowerIndicator>();
                indicator.isEraser = true;
                indicator.blowerOrigin = blowerObject.transform;
                // The holder is centred at y = -330, the bottom edge of the 160-tall blower
                // centred at -250.
                GameObject holder = UI("BlowerHolder", panel.transform, 450, -330, 200, 40);
                holder.Image("BlowerHolder").raycastTarget = false;
                // The blower component is added only after the indicator exists, so its
                // blowerIndicator field can point at it.
                global::Blower blower = blowerObject.Add<global::Blower>();
                blower.isDraggable = true;
                blower.blowerIndicator = indicator;
                // Set assigns the named fields and returns something Set can be called on again,
                // so both fields are set in one chain.
                blower.Set("closeButton", close).Set("holder", holder.transform);
                manager.blower = blowerObject;
                return panel;
            });
        }

        /// <summary>W5: the spray held on RustSprayTarget, then the sponge over the copy's RustLayer.</summary>
        public static GameObject Rust(GameObject itemPrefab)
        {
            return Prefab(() =>
            {
                GameObject panel = Panel("RustCleaningMinigamePanel");
                RustCleaningMinigameManager manager = panel.Add<RustCleaningMinigameManager>();
                manager.itemPrefab = itemPrefab;
                manager.itemSpawnPoint = UI("ItemSpawnPoint", panel.transform, 0, 50, 10, 10).transform;
                // The spray target is a 200 by 200 tagged trigger centred on the item spawn point
                // at 0, 50.
                Trigger("RustSprayTarget", panel.transform, 0, 50, 200, 200);

                // The spray timer starts transparent (group at 0). Its Fill child starts empty,
                // and the detector receives the whole SprayTimer object.
                GameObject timer = UI("SprayTimer", panel.transform, 0, 300, 300, 30);
                timer.Image("SprayTimer").raycastTarget = false;
                timer.Group(0f);
                Filled("Fill", timer.transform, 0, 0, 300, 30, Image.FillMethod.Horizontal);
                CloseButton close = Close(panel);

                GameObject sprayObject = UI("RustSpray", panel.transform, -450, -250, 120, 200);
                sprayObject.Image("RustSpray");
                sprayObject.Group(1f);
                RustSpray spray = sprayObject.Add<RustSpray>();
                spray.isDraggable = true;
                spray.sprayCanUpgrade = Assets.Sprite("RustSprayUpgrade");
                // The detector is an 80 by 80 child at the spray's centre, with a kinematic body
                // so its trigger reports contacts.
                GameObject detectorObject = UI("Detector", sprayObject.transform, 0, 0, 80, 80);
                detectorObject.Add<BoxCollider2D>().isTrigger = true;
                detectorObject.Add<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                RustSprayDetector detector = detectorObject.Add<RustSprayDetector>();
                // The particle system is added to the detector object itself, not to a child.
                detector.sprayParticleSystem = detectorObject.Add<ParticleSystem>();
                detector.timer = timer;
                manager.detector = detectorObject;

                GameObject spongeObject = UI("Sponge", panel.transform, 450, -250, 150, 150);
                spongeObject.Image("SpongeOnDesk");
                spongeObject.Add<BoxCollider2D>().isTrigger = true;
                // The sponge has a trigger collider but no Rigidbody2D of its own.
                Sponge sponge = spongeObject.Add<Sponge>();
                sponge.isDraggable = true;
                sponge.isEraser = true;
                // The sponge is both draggable and an eraser, with a scrub strength of 15 per
                // second.
                sponge.scrubStrengthPerSecond = 15f;
                sponge.inHandVersion = Assets.Sprite("SpongeInHand");
                // The sponge's picture starts as SpongeOnDesk, the same sprite given to
                // onDeskVersion; inHandVersion is the other state.
                sponge.onDeskVersion = Assets.Sprite("SpongeOnDesk");
                sponge.Set("closeButton", close);
                manager.sponge = spongeObject;
                return panel;
            });
        }

        /// <summary>W6: the copy into the machine with the lid open, the lid shut, Start, then Stop in the green zone.</summary>
        public static GameObject Sanding(GameObject itemPrefab)
        {
            return Prefab(() =>
            {
                GameObject panel = Panel("SandingMinigamePanel");
                SandingMinigameManager manager = panel.Add<SandingMinigameManager>();
                manager.itemPrefab = itemPrefab;
                // The machine stands above the workshop's restoration slot, so a find dropped in it meets only its target.
                Transform machine = UI("Machine", panel.transform, 0, 150, 700, 700).transform;
                // The machine picture and its interior are both children of Machine, centred on
                // it, 700 and 500 by 400 in size.
                manager.machine = Picture("SandingMachine", machine, 0, 0, 700, 700);
                manager.interior = Picture("Interior", machine, 0, 0, 500, 400);
                manager.machineUpgrade = Assets.Sprite("SandingMachineUpgrade");
                manager.interiorUpgrade = Assets.Sprite("InteriorUpgrade");
                GameObject detector = UI("ClickDetector", machine, 0, 0, 500, 400);
                // Alpha 0 hides the click detector, but Unity UI images still receive raycasts at
                // zero alpha, so it keeps catching clicks over the interior.
                detector.Image("ClickDetector").color = new Color(1f, 1f, 1f, 0f);
                detector.Add<SandingMinigameClickDetector>();
                manager.clickDetector = detector;

                // One paper skeleton asset, with a half-second animation, is shared by the top and
                // bottom papers.
                SkeletonDataAsset paper = SkeletonDataAsset.Create("SandingPaperSkeletonData").AddAnimation("animation", 0.5f);
                manager.sandingPaperBottom = UI("SandingPaperBottom", machine, 0, -120, 400, 40);
                GamePrefabs.SkeletonChild("SkeletonGraphic (SandingPaper)", manager.sandingPaperBottom.transform, paper, null, 400, 40);
                manager.sandingPaperTop = UI("SandingPaperTop", machine, 0, 115, 400, 40);
                GamePrefabs.SkeletonChild("SkeletonGraphic (SandingPaper)", manager.sandingPaperTop.transform, paper, null, 400, 40);
                // Five target positions inside the machine: the corners (±120, ±40) in the order
                // top-left, top-right, bottom-left, bottom-right, then the centre (0, 0).
                float[] xs = { -120, 120, -120, 120, 0 }, ys = { 40, 40, -40, -40, 0 };
                for (int i = 0; i < xs.Length; i++)
                    manager.targetMovementPositions.Add(UI("TargetPosition" + (i + 1), machine, xs[i], ys[i], 10, 10).transform);
                // The 160-square target trigger is tagged SandingMachineTarget and centred in the
                // machine.
                manager.sandingMachineTarget = Trigger("SandingMachineTarget", machine, 0, 0, 160, 160);
                manager.yellowLight = UI("YellowLight", panel.transform, -300, 300, 40, 40);
                manager.yellowLight.Image("YellowLight").raycastTarget = false;
                // The yellow light starts at group 0.8 and the red light starts hidden at 0.
                manager.yellowLight.Group(0.8f);
                manager.redLight = UI("RedLight", panel.transform, -240, 300, 40, 40);
                manager.redLight.Image("RedLight").raycastTarget = false;
                manager.redLight.Group(0f);
                // The find spawns at -600, -200, well left of and below the machine.
                manager.itemSpawnPoint = UI("ItemSpawnPoint", panel.transform, -600, -200, 10, 10).transform;

                GameObject lid = UI("Lid", panel.transform, 0, 410, 500, 120);
                SandingMachineLid lidScript = lid.Add<SandingMachineLid>();
                lidScript.lidClosed = Picture("LidClosed", lid.transform, 0, 0, 500, 120, true).gameObject;
                // Both lid pictures take raycasts. The closed one starts visible, and the open one
                // sits 60 higher and starts inactive.
                lidScript.lidOpen = Picture("LidOpen", lid.transform, 0, 60, 500, 120, true).gameObject.Inactive();
                foreach (string name in new[] { "StartButton", "StopButton" })
                {
                    // Start sits at x = -150 and Stop at 150. Each gets a SandingMachineButton
                    // holding all four sprites, and the object's name is the only thing that tells
                    // them apart.
                    GameObject button = UI(name, panel.transform, name == "StartButton" ? -150 : 150, -400, 160, 80);
                    button.Image(name);
                    SandingMachineButton machineButton = button.Add<SandingMachineButton>();
                    machineButton.startButtonNormalSprite = Assets.Sprite("StartButton");
                    machineButton.startButtonPressedSprite = Assets.Sprite("StartButtonPressed");
                    machineButton.stopButtonNormalSprite = Assets.Sprite("StopButton");
                    machineButton.stopButtonPressedSprite = Assets.Sprite("StopButtonPressed");
                }

                GameObject bar = UI("SandingProgressBar", panel.transform, 450, 0, 60, 400);
                bar.Image("SandingProgressBarBackground").raycastTarget = false;
                SandingMachineProgressBar progress = bar.Add<SandingMachineProgressBar>();
                progress.fillImage = Filled("Fill", bar.transform, 0, 0, 60, 400, Image.FillMethod.Vertical);
                // The bar spans y = -200 to 200. Its fill grows vertically from empty, with a
                // 60-tall green zone at the centre.
                progress.greenZone = Picture("GreenZone", bar.transform, 0, 0, 60, 60).transform;
                // The light sits at y = 240, so the 40-tall light spans 220 to 260, 20 units above
                // the bar's top.
                progress.light = Picture("Light", bar.transform, 0, 240, 40, 40);
                progress.defaultLight = Assets.Sprite("Light");
                progress.litUpLight = Assets.Sprite("LightLitUp");

                UI("SandingMachineMinigamePanel", panel.transform, 0, 0, 10, 10).Add<CloseButton>();
                Close(panel);
                return panel;
            });
        }

        /// <summary>W7: the highlighted spots, left and right in turn, each clicked within its time.</summary>
        public static GameObject Sewing(GameObject itemPrefab)
        {
            return Prefab(() =>
            {
                GameObject panel = Panel("SewingMinigamePanel");
                SewingMinigameManager manager = panel.Add<SewingMinigameManager>();
                panel.Add<CloseButton>();
                manager.itemPrefab = itemPrefab;
                manager.itemSpawnPoint = UI("ItemSpawnPoint", panel.transform, 0, 0, 10, 10).transform;
                manager.correctPointColor = new Color(0.4f, 0.9f, 0.4f, 1f);
                manager.wrongPointColor = new Color(0.9f, 0.3f, 0.3f, 1f);
                // Three rows at y = 150, 0 and -150, with left spots at x = -150 and right spots
                // at 150. Each row adds its left spot, then its right, so leftPoints[i] and
                // rightPoints[i] are always on the same row.
                for (int i = 0; i < 3; i++)
                {
                    foreach (string side in new[] { "Left", "Right" })
                    {
                        GameObject spot = UI(side + "Point" + (i + 1), panel.transform, side == "Left" ? -150 : 150, 150 - 150 * i, 60, 60);
                        spot.Image("SewingSpot");
                        spot.Add<SewingSpot>();
                        (side == "Left" ? manager.leftPoints : manager.rightPoints).Add(spot);
                    }
                }
                // The highlight template is 80 square, 20 larger than a 60-unit spot, with
                // raycasts off.
                manager.highlightCirclePrefab = Prefab(() =>
                {
                    GameObject go = UI("HighlightCircle", null, 0, 0, 80, 80);
                    go.Image("HighlightCircle").raycastTarget = false;
                    go.Group(1f);
                    return go;
                });
                // The thread template is a plain object carrying a LineRenderer. The field takes
                // the component rather than the object, and the thread parent is an empty child of
                // the panel.
                manager.Set("lineRendererPrefab", Prefab(() => Obj("SewingThread", null).Add<LineRenderer>().gameObject).GetComponent<LineRenderer>())
                    .Set("threadParent", UI("Thread", panel.transform, 0, 0, 10, 10).transform);
                Close(panel);
                return panel;
            });
        }

        /// <summary>W8: a jewel type, the gem onto GemSlot, the pliers onto PliersSlot, the handle down the bar.</summary>
        public static GameObject Jewellery(GameObject itemPrefab)
        {
            return Prefab(() =>
            {
                GameObject panel = Panel("JewelleryMinigamePanel");
                JewelleryMinigameManager manager = panel.Add<JewelleryMinigameManager>();
                // The item prefab passed in becomes the gem template.
                manager.gemPrefab = itemPrefab;
                manager.baseRingPrefab = BaseJewel("BaseRing");
                manager.baseNecklacePrefab = BaseJewel("BaseNecklace");
                manager.baseBraceletPrefab = BaseJewel("BaseBracelet");
                manager.baseJewelSpawnPoint = UI("BaseJewelSpawnPoint", panel.transform, 0, 50, 10, 10).transform;
                manager.gemSpawnPoint = UI("GemSpawnPoint", panel.transform, -500, -200, 10, 10).transform;
                // GemSlot is centred at 0, 50, on the base jewel spawn point, and only its trigger
                // is tagged.
                Trigger("GemSlot", panel.transform, 0, 50, 120, 120).Image("GemSlot");
                // The pliers slot starts transparent (group at 0), 200 units below the gem slot.
                GameObject pliersSlot = Trigger("PliersSlot", panel.transform, 0, -200, 200, 200);
                pliersSlot.Image("PliersSlot");
                pliersSlot.Group(0f);

                GameObject pliersObject = UI("Pliers", panel.transform, 500, -200, 200, 200);
                Image pliersImage = pliersObject.Image("Pliers");
                // The pliers' picture takes no raycasts. It has a trigger collider and a kinematic
                // body so its contacts are reported.
                pliersImage.raycastTarget = false;
                pliersObject.Add<BoxCollider2D>().isTrigger = true;
                pliersObject.Add<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                pliersObject.Group(1f);
                pliersObject.Add<Pliers>();
                // The bar starts inactive and transparent, 180 right of the pliers.
                GameObject bar = UI("PliersBar", pliersObject.transform, 180, 0, 100, 320).Inactive();
                bar.Group(0f);
                Picture("Bar", bar.transform, 0, 0, 40, 300);
                UI("BarBottom", bar.transform, 0, -150, 10, 10);
                // Within the 300-tall bar, from -150 to 150, the handle starts at 110 near the
                // top, and BarBottom marks the lower end at -150.
                GameObject handle = UI("PliersBarHandle", bar.transform, 0, 110, 80, 40);
                handle.Image("PliersBarHandle");
                // The closed-pliers sprite is set on the handle by field name.
                handle.Add<PliersBarHandle>().Set("pliersClosed", Assets.Sprite("PliersClosed"));

                // The full-screen selection background starts visible (group at 1).
                manager.selectionBG = Picture("SelectionBG", panel.transform, 0, 0, 1920, 1080).gameObject;
                manager.selectionBG.Group(1f);
                GameObject buttons = UI("Buttons", panel.transform, 0, 0, 900, 200);
                buttons.Group(1f);
                foreach (string name in new[] { "RingButton", "NecklaceButton", "BraceletButton" })
                {
                    // x comes from the list's count before each Add: 0, 1 and 2 give -300, 0 and
                    // 300. This depends on manager.buttons starting empty and on the Add coming
                    // after the placement.
                    Button button = Button(name, buttons.transform, null, null, -300 + 300 * manager.buttons.Count, 0, 240, 160);
                    button.onClick.AddPersistentListener(button.gameObject.Add<JewellerMinigameButton>(), "SpawnBaseJewelOnClick");
                    // All three jewel buttons start inactive, and each calls SpawnBaseJewelOnClick
                    // on its own JewellerMinigameButton.
                    button.gameObject.SetActive(false);
                    manager.buttons.Add(button.gameObject);
                }
                manager.closeButton = Close(panel);
                return panel;
            });
        }

        static GameObject BaseJewel(string name)
        {
            return Prefab(() =>
            {
                GameObject go = UI(name, null, 0, 0, 300, 300);
                go.Image(name).raycastTarget = false;
                // Base jewel templates start transparent (group at 0) and take no raycasts.
                go.Group(0f);
                return go;
            });
        }

        /// <summary>W9: the pump button four times, the bar filling a level each time.</summary>
        public static GameObject Inflation()
        {
            return Prefab(() =>
            {
                GameObject panel = Panel("InflationMinigamePanel");
                InflationMinigameManager manager = panel.Add<InflationMinigameManager>();
                panel.Add<CloseButton>();
                manager.inflatableObjectSpawnPoint = UI("InflatableObjectSpawnPoint", panel.transform, 0, 50, 10, 10).transform;
                // The inflatable template is an Image with no sprite, carrying UIInflateEffect.
                manager.inflatableObecjtPrefab = Prefab(() =>
                {
                    GameObject go = UI("InflatableObject", null, 0, 0, 200, 200);
                    go.Image().raycastTarget = false;
                    go.Add<UIInflateEffect>();
                    return go;
                });
                for (int i = 0; i < 4; i++)
                {
                    // Four levels 100 apart at y = -150, -50, 50 and 150 stack upward. Each is 90
                    // tall, leaving 10-unit gaps, and starts hidden and empty.
                    Image level = Filled("BarLevel" + (i + 1), panel.transform, 450, -150 + 100 * i, 60, 90, Image.FillMethod.Vertical);
                    level.gameObject.SetActive(false);
                    manager.barLevelImages.Add(level);
                }
                GameObject pump = Button("InflateButton", panel.transform, null, null, 0, -350, 200, 100).gameObject;
                // InflateButton is added to the pump's own object, and its Inflate is the click's
                // persistent listener.
                pump.GetComponent<Button>().onClick.AddPersistentListener(pump.Add<InflateButton>(), "Inflate");
                Close(panel);
                return panel;
            });
        }

        /// <summary>W10: the spatula drawn along the path round the oyster's lip, inside its boundaries.</summary>
        public static GameObject Oyster()
        {
            return Prefab(() =>
            {
                GameObject panel = Panel("OysterOpeningMinigamePanel");
                GameObject frame = UI("Frame", panel.transform, 0, 0, 800, 600);
                frame.Image("OysterFrame").raycastTarget = false;
                GameObject oyster = UI("Oyster", panel.transform, 0, 0, 400, 300);
                Image closed = Picture("OysterImage", oyster.transform, 0, 0, 400, 300);
                // The open picture is built after the closed one, so as a later sibling it draws
                // over it.
                Image open = Picture("OysterImageOpen", oyster.transform, 0, 0, 400, 300);
                GameObject path = UI("Path", panel.transform, 0, 0, 1920, 1080);
                // Four path points run (-200, 0), (-70, 30), (70, 30), (200, 0), arching 30 units
                // up in the middle.
                float[] xs = { -200, -70, 70, 200 }, ys = { 0, 30, 30, 0 };
                RectTransform[] points = new RectTransform[xs.Length];
                for (int i = 0; i < xs.Length; i++)
                    points[i] = (RectTransform)Picture("PathPoint" + (i + 1), path.transform, xs[i], ys[i], 16, 16).transform;
                // PathThick is centred at y = 15, half the arch height. Its 400 width spans -200
                // to 200, matching the first and last path points.
                Image thick = Picture("PathThick", panel.transform, 0, 15, 400, 40);
                GameObject boundaries = UI("Boundaries", panel.transform, 0, 15, 600, 300);
                PolygonCollider2D polygon = boundaries.Add<PolygonCollider2D>();
                polygon.isTrigger = true;
                // The boundary polygon is the rectangle ±300 by ±150, the same as the Boundaries
                // object's 600 by 300 size around its centre.
                polygon.points = new[] { new Vector2(-300, -150), new Vector2(300, -150), new Vector2(300, 150), new Vector2(-300, 150) };
                GameObject spatula = UI("Spatula", panel.transform, 0, 0, 120, 60);
                spatula.Image("Spatula");
                spatula.Add<DraggableSpatula>();
                // The progress indicator is a 20-unit child centred on the spatula, so it moves
                // with it.
                GameObject indicator = UI("ProgressIndicator", spatula.transform, 0, 0, 20, 20);
                indicator.Image("ProgressIndicator");
                CloseButton close = Close(panel);

                // Unlike the other panels, this manager is added after every object it refers to,
                // and its fields are filled right after.
                OysterOpeningMinigameManager manager = panel.Add<OysterOpeningMinigameManager>();
                // Set is chained through every field. oyster receives the value returned by
                // Group(1f) on the oyster object, which also leaves that group fully visible.
                manager.Set("canvasRect", panel.transform).Set("spatula", spatula.transform).Set("progressIndicator", indicator.transform)
                    .Set("oyster", oyster.Group(1f)).Set("pathPoints", points).Set("pathThick", thick).Set("boundaries", boundaries);
                manager.oysterImage = closed;
                manager.oysterImageOpen = open;
                // Each sprite list holds one entry: OysterClosed and OysterOpen.
                manager.oysterSprites = new List<Sprite> { Assets.Sprite("OysterClosed") };
                manager.oysterSpritesOpen = new List<Sprite> { Assets.Sprite("OysterOpen") };
                // The frame's group is set to 1 and handed to the manager as frameCanvasGroup.
                manager.frameCanvasGroup = frame.Group(1f);
                manager.closeButton = close;
                return panel;
            });
        }
    }
}
