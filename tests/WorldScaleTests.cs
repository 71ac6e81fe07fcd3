// Unity's world scale (the orthographic camera, Screen Space - Camera canvases), trigger stays, and the rake on the
// beach in world units.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class WorldScaleTests
    {
        const string Beach = "GameCanvas/Beach(Scrollable)";

        [Fact]
        public void TheCameraMapsScreenAndWorldThroughItsPositionAndSize()
        {
            using (TestGame game = new TestGame().Start())
            {
                Camera cam = Camera.main;
                cam.transform.position = new Vector3(3f, -2f, -10f);
                cam.orthographicSize = 2.7f;

                // 1080 px span 5.4 units: 200 px a unit, around the camera's position.
                Vector3 world = cam.ScreenToWorldPoint(new Vector3(1160f, 440f, 10f));
                Assert.Equal(4f, world.x, 3);
                Assert.Equal(-2.5f, world.y, 3);
                Assert.Equal(0f, world.z, 3);
                Vector3 screen = cam.WorldToScreenPoint(new Vector3(2f, 0f, 5f));
                Assert.Equal(760f, screen.x, 2);
                Assert.Equal(940f, screen.y, 2);
                Assert.Equal(15f, screen.z, 3);
            }
        }

        [Fact]
        public void AScreenSpaceCameraCanvasIsScaledAndPlacedByItsCamera()
        {
            using (TestGame game = new TestGame().Start())
            {
                RectTransform menu = (RectTransform)GameObject.Find("Menu").transform;
                Assert.Equal(new Vector2(1920f, 1080f), menu.rect.size);
                Assert.Equal(0.01f, menu.lossyScale.x, 5);
                Assert.Equal(new Vector3(0f, 0f, 90f), menu.position);

                Camera.main.orthographicSize = 10.8f;
                Camera.main.transform.position = new Vector3(1f, 2f, -10f);
                game.Do("wait 0.1");
                Assert.Equal(0.02f, menu.lossyScale.x, 5);
                Assert.Equal(new Vector3(1f, 2f, 90f), menu.position);
                // The pointer still reaches the buttons in screen pixels.
                game.Do("click Menu/MainPanel/NewGameButton").Do("wait 2");
                Assert.Equal("Game", Engine.ActiveSceneName);
            }
        }

        public class StayCounter : MonoBehaviour
        {
            public int stays, exits;
            void OnTriggerStay2D(Collider2D other) { stays++; }
            void OnTriggerExit2D(Collider2D other) { exits++; }
        }

        [Fact]
        public void StayIsSentEachFixedStepWhileOverlappingAndNotAfterTheExit()
        {
            using (TestGame game = new TestGame().Start())
            {
                GameObject wall = new GameObject("Wall");
                wall.AddComponent<BoxCollider2D>().isTrigger = true;
                GameObject mover = new GameObject("Mover");
                mover.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                mover.AddComponent<BoxCollider2D>();
                StayCounter counter = mover.AddComponent<StayCounter>();

                game.Do("wait 1");
                int steps = Mathf.RoundToInt(1f / Time.fixedDeltaTime);
                Assert.InRange(counter.stays, steps - 2, steps);

                mover.transform.position = new Vector3(5f, 0f, 0f);
                game.Do("wait 0.1");
                int after = counter.stays;
                game.Do("wait 1");
                Assert.Equal(1, counter.exits);
                Assert.Equal(after, counter.stays);
            }
        }

        [Fact]
        public void TheRakeFollowsThePointerAndRevealsASpotHoldingAFind()
        {
            using (TestGame game = new TestGame().Start())
            {
                Save.instance.PlayerPrefs.SetInt("ClickToHoldToggle", 1);
                game.Do("click Menu/MainPanel/NewGameButton").Do("wait 2");
                // The spots on the screen (the sand is wider).
                DigSpot[] spots = ItemSpawner.instance.itemSpawnPoints.Select(s => s.GetComponent<DigSpot>()).Where(s => Mathf.Abs(s.transform.position.x) < 9f).ToArray();
                DigSpot full = spots.First(s => s.transform.childCount == 1);
                DigSpot empty = spots.First(s => s.transform.childCount == 0);

                game.Do("click " + Beach + "/RakeSlot/Rake");
                game.Do("move " + Beach + "/ScrollableParent/DigSpots/" + empty.name).Do("wait 2");
                Transform rake = GameObject.Find(Beach + "/Rake").transform;
                Assert.True(Vector2.Distance(rake.position, empty.transform.position) < 0.1f, "the rake is at " + rake.position);
                Assert.False(empty.isRevealed);
                Assert.Equal(0f, empty.GetComponent<CanvasGroup>().alpha);

                game.Do("move " + Beach + "/ScrollableParent/DigSpots/" + full.name).Do("wait 2");
                Assert.True(full.isRevealed);
                Assert.Equal(1f, full.GetComponent<CanvasGroup>().alpha);
                game.AssertNoExceptions();
            }
        }
    }
}
