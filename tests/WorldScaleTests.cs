// The rake on the beach in world units: it follows the pointer and reveals a spot holding a find.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class WorldScaleTests
    {
        const string Beach = "GameCanvas/Beach(Scrollable)";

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
