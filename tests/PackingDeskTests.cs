// The packing desk scene (O1–O6, the lamp's hover tooltip) and its packing area's capacity caps.
using System.Linq;
using Host;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PackingDeskTests
    {
        /// <summary>
        /// Starts the host directly in the PackingDesk scene, bypassing the menu, so each test gets
        /// a fresh desk.
        /// </summary>
        static TestGame Desk() { return new TestGame().Start("PackingDesk"); }

        /// <summary>
        /// Reads the TMP text at a path through the game's own Find.
        /// </summary>
        static string Text(TestGame game, string path) { return game.Find(path).GetComponent<TMP_Text>().text; }

        /// <summary>
        /// A mug dropped on the floor returns to its start on the desk; dropped into the box, it
        /// becomes a child of Inside, is marked inBox and ends up turned.
        /// </summary>
        [Fact]
        public void ItemsGoIntoBoxesTurnAndGoBackAndPagesPinToTheCorkBoard()
        {
            using (TestGame game = Desk())
            {
                GameObject mug = game.Find("Desk/Mug");
                game.Do("drag Desk/Mug Desk/Floor").Do("wait 0.5");
                // Casting to Vector2 leaves z out of the comparison: the floor drop puts the mug
                // back at (0.5, -1), still under Desk.
                Assert.Equal(new Vector2(0.5f, -1f), (Vector2)mug.transform.position);
                Assert.Equal("Desk", mug.transform.parent.name);

                game.Do("drag Desk/Mug Desk/Box 0.5 R").Do("wait 0.5");
                Assert.Equal("Inside", mug.transform.parent.name);
                Assert.True(mug.GetComponent<GeneralItemController>().inBox);
                float turned = mug.transform.eulerAngles.z;
                // Any z angle from 1 to 359 degrees passes, so only an unturned mug fails.
                Assert.InRange(turned, 1f, 359f);

                // Held half over the box's edge it fades and X straightens it; let go, it goes back into the box.
                Vector2 from = Pointer.PointOf(mug), to = Pointer.PointOf(game.Find("Desk/Box/Lid"));
                // The drag is driven by hand, frame by frame, so the test can press X while the
                // mouse is still held.
                Input.SetMousePosition(from);
                Input.Press(KeyCode.Mouse0);
                // Each frame moves the pointer one twelfth of the way from the mug to the lid,
                // e.g. after six frames it is halfway.
                for (int i = 1; i <= 12; i++) { game.Host.Frames(1); Input.SetMousePosition(Vector2.Lerp(from, to, i / 12f)); }
                game.Do("wait 0.1").Do("key X").Do("wait 0.5");
                // While held over the edge the mug's alpha must be 0.3; DeltaAngle maps z into
                // -180 to 180, so 0 and 360 both count as straight.
                Assert.Equal(0.3f, mug.GetComponent<SpriteRenderer>().color.a, 3);
                Assert.Equal(0f, Mathf.DeltaAngle(0f, mug.transform.eulerAngles.z), 1);
                Input.Release(KeyCode.Mouse0);
                game.Do("wait 0.5");
                Assert.Equal("Inside", mug.transform.parent.name);
                // After release the mug must be back at the same point and the same angle it had
                // in the box before the drag.
                Assert.Equal(from, Pointer.PointOf(mug));
                Assert.Equal(turned, mug.transform.eulerAngles.z, 1);

                // A dragged box carries what is in it.
                Vector3 inBox = mug.transform.position - game.Find("Desk/Box").transform.position;
                // The box is dragged by its lid; the mug's offset from the box must match the one
                // before within 0.001, so the mug moved with the box.
                game.Do("drag Desk/Box/Lid Desk/CuttingMat").Do("wait 0.5");
                // The lid must land within 12 units of the cutting mat's point, measured in
                // pointer coordinates.
                Assert.True((Pointer.PointOf(game.Find("Desk/Box/Lid")) - Pointer.PointOf(game.Find("Desk/CuttingMat"))).magnitude < 12f);
                Assert.True((inBox - (mug.transform.position - game.Find("Desk/Box").transform.position)).magnitude < 0.001f);

                // The order page has no PaperPin until it is dropped on the cork board.
                Assert.Null(game.Find("Desk/OrderPage/PaperPin"));
                game.Do("drag Desk/OrderPage Desk/CorkBoard").Do("wait 0.5");
                Assert.NotNull(game.Find("Desk/OrderPage/PaperPin"));
                game.AssertNoExceptions();
            }
        }

        /// <summary>
        /// With the order page on sticker 1, one hold of the barcode reader over its barcode makes
        /// one stamp with the order's address and uses one sticker, 20 to 19; holding again changes
        /// nothing.
        /// </summary>
        [Fact]
        public void TheBarcodeReaderStampsTheOrdersAddressOncePerHold()
        {
            using (TestGame game = Desk())
            {
                Assert.Equal("20", Text(game, "Desk/Sticker1/Amount"));
                game.Do("drag Desk/OrderPage Desk/Sticker1").Do("drag Desk/BarcodeReader Desk/OrderPage/Barcode").Do("wait 0.5");
                Assert.Equal("#1042", Text(game, "Desk/StampTray/Stamp(Clone)/Address"));
                Assert.Equal("19", Text(game, "Desk/Sticker1/Amount"));

                // Held again over the same barcode: no second stamp.
                game.Do("drag Desk/BarcodeReader Desk/OrderPage/Barcode").Do("wait 0.5");
                // A single child in the tray means no second stamp was made.
                Assert.Equal(1, game.Find("Desk/StampTray").transform.childCount);
                Assert.Equal("19", Text(game, "Desk/Sticker1/Amount"));
                game.AssertNoExceptions();
            }
        }

        /// <summary>
        /// Hovering over the computer shows its bubble, and clicking it moves the camera to (0, 3);
        /// the calendar moves the camera back to the origin only once RunManager.NewDay is set, and
        /// moving away hides its bubble.
        /// </summary>
        [Fact]
        public void OfficeObjectsShowTheirBubbleAndMoveTheCamera()
        {
            using (TestGame game = Desk())
            {
                game.Do("move Office/Computer");
                Assert.NotNull(game.Find("Office/Computer/Bubble"));
                game.Do("click Office/Computer").Do("wait 1");
                Assert.Equal(new Vector2(0f, 3f), (Vector2)Camera.main.transform.position);

                // The calendar (id 0) moves it only on a new day.
                game.Do("click Office/Calendar").Do("wait 1");
                Assert.Equal(new Vector2(0f, 3f), (Vector2)Camera.main.transform.position);
                RunManager.instance.NewDay = true;
                game.Do("click Office/Calendar").Do("wait 1");
                Assert.Equal(Vector2.zero, (Vector2)Camera.main.transform.position);
                game.Do("move Desk/Mug");
                Assert.Null(game.Find("Office/Calendar/Bubble"));
                game.AssertNoExceptions();
            }
        }

        /// <summary>
        /// Checks the starting stock shown on the desk and which items are unlocked; Show returns a
        /// text dump of Desk, which must name Radio and BarcodeReader but not CatPillow until item
        /// 26 is bought.
        /// </summary>
        [Fact]
        public void TheDeskShowsItsStockAndUnlocks()
        {
            using (TestGame game = Desk())
            {
                string screen = game.Show("Desk");
                // Select yields the texts of box stacks 1 to 4 in order, which must read 12, 8, 5
                // and 3.
                Assert.Equal(new[] { "12", "8", "5", "3" }, new[] { 1, 2, 3, 4 }.Select(i => Text(game, "Desk/BoxShelf/BoxStack" + i + "/Amount")));
                Assert.Equal("15", Text(game, "Desk/Sticker2/Amount"));
                Assert.Equal("30", Text(game, "Desk/DuctTape/Amount"));
                Assert.Equal("25", Text(game, "Desk/BubbleWrap/Amount"));
                Assert.Equal("35", Text(game, "Desk/Foam/Amount"));
                Assert.Null(game.Find("Desk/Sticker3"));
                Assert.Contains("Radio", screen);
                Assert.Contains("BarcodeReader", screen);
                Assert.DoesNotContain("CatPillow", screen);
                // One upgrade of slot 0: +5.
                Assert.Equal(25, PackingAreaController.instance.consumableMaxCapacityControls[0]);
                Assert.Equal(30, PackingAreaController.instance.consumableMaxCapacityControls[1]);

                PackingAreaController.instance.itemBought(26, 1);
                // updateItemsInPackingArea is called after itemBought so that the desk shows the
                // new pillow, which must sit exactly where the cat is.
                PackingAreaController.instance.updateItemsInPackingArea();
                Assert.NotNull(game.Find("Desk/CatPillow"));
                Assert.Equal(game.Find("Desk/CatPillow").transform.position, game.Find("Desk/Cat").transform.position);
                game.AssertNoExceptions();
            }
        }

        /// <summary>
        /// Each getConsumable call adds stock up to its slot's capacity; an unknown id changes
        /// nothing, and buying upgrade 1000 raises slot 0's upgrade count, completes challenge 10
        /// and lets box slot 1 reach 30.
        /// </summary>
        [Fact]
        public void StockIsCappedByItsSlotsCapacityAndUpgradesRaiseIt()
        {
            using (TestGame game = Desk())
            {
                PackingAreaController area = PackingAreaController.instance;
                area.getConsumable(111, 100);
                area.getConsumable(100, 100);
                // A request of 100 leaves both of these box slots at their cap of 25.
                Assert.Equal(25, area.boxAmounts[0]);
                Assert.Equal(25, area.boxAmounts[3]);
                area.getConsumable(103, 4);
                area.getConsumable(107, 100);
                // Sticker slot 2 reads 14 after four more, and a request of 100 stops slot 6 at
                // 30.
                Assert.Equal(14, area.stickersAmount[2]);
                Assert.Equal(30, area.stickersAmount[6]);
                area.getConsumable(114, 100);
                area.getConsumable(112, 100);
                area.getConsumable(113, 1);
                // The three usable amounts end at 40, 40 and 36.
                Assert.Equal(new[] { 40, 40, 36 }, area.usableAmounts);
                area.getConsumable(999, 5);
                // Id 999 matches no slot: the box counts stay 25, 8, 5 and 25.
                Assert.Equal(new[] { 25, 8, 5, 25 }, area.boxAmounts);

                area.itemBought(1000, 5);
                // The count goes to 2, on top of the one upgrade the capacity comment above
                // counts.
                Assert.Equal(2, area.upgradeControls[0]);
                Assert.Contains(10, ChallengeManager.instance.completedChallenges);
                area.getConsumable(110, 100);
                // After the upgrade, a request of 100 for box slot 1 stops at 30.
                Assert.Equal(30, area.boxAmounts[1]);
                game.AssertNoExceptions();
            }
        }

        /// <summary>
        /// The radio steps through workMusics and wraps around: with two tracks the next index is
        /// (i + 1) % 2, so from index 1 it goes to 0, and two clicks bring back the first clip at
        /// volume 0.5.
        /// </summary>
        [Fact]
        public void TheRadioPlaysTheNextWorkTrackWrapping()
        {
            using (TestGame game = Desk())
            {
                MusicManager music = MusicManager.instance;
                AudioClip first = music.player.clip;
                Assert.Contains(first, music.workMusics);
                Assert.True(music.player.isPlaying);
                Assert.Equal(0.5f, music.player.volume, 3);
                game.Do("click Desk/Radio");
                // Show on MusicManager must report the clip playing after the click and its volume
                // as text.
                Assert.Contains("playing=" + music.workMusics[(System.Array.IndexOf(music.workMusics, first) + 1) % 2].name + " volume=0.5", game.Show("MusicManager"));
                game.Do("click Desk/Radio");
                Assert.Equal(first, music.player.clip);
                game.AssertNoExceptions();
            }
        }

        /// <summary>
        /// Pausing sets timeScale to 0; a one-second hold on Reset leaves the mug in the box, while
        /// a 2.5-second hold rebuilds the desk, closes the menu canvas and puts the mug back at its
        /// start.
        /// </summary>
        [Fact]
        public void HoldingResetLongEnoughRebuildsTheDesk()
        {
            using (TestGame game = Desk())
            {
                game.Do("drag Desk/Mug Desk/Box").Do("wait 0.5");
                game.Do("click DeskCanvas/PauseButton");
                Assert.Equal(0f, Time.timeScale);
                game.Do("hold MenuCanvas/PausePanel/ResetButton 1");
                Assert.NotNull(game.Find("Desk/Box/Inside/Mug"));
                game.Do("hold MenuCanvas/PausePanel/ResetButton 2.5").Do("wait 0.5");
                Assert.Null(game.Find("MenuCanvas"));
                Assert.Equal(new Vector2(0.5f, -1f), (Vector2)game.Find("Desk/Mug").transform.position);
                game.AssertNoExceptions();
            }
        }

        /// <summary>
        /// The mouse is released while the game is paused in the middle of a drag; after Continue,
        /// the mug must not be in hand and the drag shadow must be hidden.
        /// </summary>
        [Fact]
        public void LettingGoDuringAPauseDropsTheHeldMug()
        {
            using (TestGame game = Desk())
            {
                GameObject mug = game.Find("Desk/Mug");
                Vector2 from = Pointer.PointOf(mug), to = Pointer.PointOf(game.Find("Desk/Floor"));
                Input.SetMousePosition(from);
                Input.Press(KeyCode.Mouse0);
                // Six frames, each moving a sixth of the way toward the floor, leave a drag in
                // progress before the pause.
                for (int i = 1; i <= 6; i++) { game.Host.Frames(1); Input.SetMousePosition(Vector2.Lerp(from, to, i / 6f)); }
                PauseManager.instance.PauseGame();
                game.Do("wait 0.1");
                Input.Release(KeyCode.Mouse0);
                game.Do("wait 0.1");
                PauseManager.instance.ContinueGame();
                game.Do("wait 0.5");
                Assert.False(mug.GetComponent<ObjectMovement>().inHand);
                Assert.False(RunManager.instance.shadow.activeSelf);
                game.AssertNoExceptions();
            }
        }

        /// <summary>
        /// Hovering over the lamp shows "Desk Lamp" and the hover cursor; moving to the mug removes
        /// the tooltip and restores the base cursor.
        /// </summary>
        [Fact]
        public void TheLampsTooltipShowsOnHover()
        {
            using (TestGame game = Desk())
            {
                game.Do("move Desk/Lamp");
                Assert.Equal("Desk Lamp", Text(game, "CursorCanvas/ToolTip/Text"));
                Assert.Contains("Cursor sprite=CursorHover", game.Show("CursorCanvas"));
                game.Do("move Desk/Mug");
                Assert.Null(game.Find("CursorCanvas/ToolTip"));
                Assert.Contains("Cursor sprite=CursorBase", game.Show("CursorCanvas"));
                game.AssertNoExceptions();
            }
        }
    }
}
