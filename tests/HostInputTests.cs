// The host's input and the engine parts it rests on: quoted paths, a drag resting on its target, layout groups.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Host.Builder;

namespace Tests
{
    public class HostInputTests
    {
        [Fact]
        public void AQuotedPathWithASpaceReachesItsObjectAndAMissingOneIsAnError()
        {
            using (TestGame game = new TestGame().Start())
            {
                game.Do("click Menu/MainPanel/NewGameButton").Do("wait 2");

                Assert.StartsWith("SkeletonGraphic (Shovel) animation=idle", game.Show("\"GameCanvas/Beach(Scrollable)/ShovelSlot/Shovel/SkeletonGraphic (Shovel)\""));
                Assert.False(game.Host.Run("show \"GameCanvas/No Such Thing\""));
                Assert.EndsWith("error: no object at GameCanvas/No Such Thing\n", game.Output.ToString().Replace("\r", ""));
                Assert.Contains("ShovelSlot", game.Show("GameCanvas/Beach(Scrollable)/ShovelSlot"));
            }
        }

        [Fact]
        public void ADragRestsOnItsTargetSoItsTriggerSeesTheDrop()
        {
            using (TestGame game = new TestGame().Start())
            {
                game.Do("click Menu/MainPanel/NewGameButton").Do("wait 2");
                // A sea creature on the screen (the sand is wider than the screen).
                TrashItem creature = Object.FindObjectsByType<TrashItem>(FindObjectsSortMode.None).First(t => Mathf.Abs(t.transform.localPosition.x) < 800f);

                game.Do("drag \"GameCanvas/Beach(Scrollable)/ScrollableParent/" + creature.name + "\" GameCanvas/Beach(Scrollable)/ScrollableParent/Tide");

                // Over the tide the drop plays the splash (the creatures of the demo are never injured).
                Assert.NotNull(GameObject.Find("DropSeaCreatureIntoWater(Clone)"));
            }
        }

        [Fact]
        public void AGridLaysOutItsActiveChildrenInOrder()
        {
            using (TestGame game = new TestGame().Start())
            {
                GameObject grid = UI("Grid", GameObject.Find("Menu").transform, 0, 0, 320, 200);
                GridLayoutGroup layout = grid.Add<GridLayoutGroup>();
                layout.cellSize = new Vector2(100, 50);
                layout.spacing = new Vector2(10, 10);
                Transform[] cells = Enumerable.Range(0, 3).Select(i => UI("Cell" + i, grid.transform).transform).ToArray();

                LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)grid.transform);
                Assert.Equal(new[] { -110f, 0f, 110f }, cells.Select(c => c.localPosition.x));
                Assert.All(cells, c => Assert.Equal(75f, c.localPosition.y));
                Assert.Equal(new Vector2(100, 50), ((RectTransform)cells[0]).sizeDelta);

                cells[1].gameObject.SetActive(false);
                game.Host.Frames(1);
                Assert.Equal(-110f, cells[0].localPosition.x);
                Assert.Equal(0f, cells[2].localPosition.x);
            }
        }
    }
}
