// The Trouble scene: the visitor's arrival and bar, the scatter as it leaves, the pepper spray, an item handed over,
// and what it spares.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class TroubleTests
    {
        static readonly string[] Bodies = { "Table/Shell", "Table/Shell#2", "Table/Bottle", "Table/Starfish", "Table/Crab", "Table/Shovel" };

        static Vector3[] Positions(TestGame game)
        {
            return Bodies.Select(b => game.Find(b)).Select(g => g == null ? Vector3.zero : g.transform.position).ToArray();
        }

        /// <summary>The bodies that moved since `before`, by their paths.</summary>
        static string[] Moved(TestGame game, Vector3[] before)
        {
            Vector3[] now = Positions(game);
            return Bodies.Where((b, i) => game.Find(b) != null && (now[i] - before[i]).magnitude > 0.01f).ToArray();
        }

        [Fact]
        public void ItArrivesWithItsBarAndScattersTheTableWhenTheBarRunsOut()
        {
            using (TestGame game = new TestGame().Start("Trouble"))
            {
                Vector3[] before = Positions(game);
                game.Do("wait 1");
                Assert.NotNull(game.Find("Canvas/MessageBox"));
                game.Do("wait 4.5");
                Assert.Equal(0.5f, game.Find("Canvas/MessageBox/Slider").GetComponent<Image>().fillAmount, 1);
                Assert.Empty(Moved(game, before));

                game.Do("wait 5.5");
                Assert.Null(game.Find("Canvas/MessageBox"));
                Assert.Equal(Bodies, Moved(game, before));
                // The pushed bodies come to rest, then it is gone.
                game.Do("wait 1.5");
                Vector3[] stopped = Positions(game);
                Assert.Null(game.Find("Trouble"));
                game.Do("wait 1");
                Assert.Empty(Moved(game, stopped));
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void PepperSprayedItLeavesWithNothingPushed()
        {
            using (TestGame game = new TestGame().Start("Trouble"))
            {
                Vector3[] before = Positions(game);
                game.Do("wait 1").Do("click Canvas/PepperSprayButton");
                Assert.Null(game.Find("Canvas/MessageBox"));
                game.Do("wait 2");
                Assert.Null(game.Find("Trouble"));
                game.Do("wait 10");
                Assert.Empty(Moved(game, before));
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void ItTakesADraggedItemSparesTheItemsOfItsIdAndPushesNothingForALikedOne()
        {
            // A shell taken (off the table and its list): the other shell (the same ItemId) stays, the rest is pushed.
            using (TestGame game = new TestGame().Start("Trouble"))
            {
                Vector3[] before = Positions(game);
                game.Do("wait 1").Do("drag Table/Shell#2 Trouble").Do("wait 0.5");
                Assert.Null(game.Find("Table/Shell#2"));
                Assert.Equal(3, GameManager.Instance.ItemsOnTable.Count);
                Assert.Equal(new[] { "Table/Bottle", "Table/Starfish", "Table/Crab", "Table/Shovel" }, Moved(game, before));
            }
            // The starfish, a liked item: nothing pushed.
            using (TestGame game = new TestGame().Start("Trouble"))
            {
                Vector3[] before = Positions(game);
                game.Do("wait 1").Do("drag Table/Starfish Trouble").Do("wait 2");
                Assert.Null(game.Find("Table/Starfish"));
                Assert.Empty(Moved(game, before));
                Assert.Null(game.Find("Trouble"));
                game.AssertNoExceptions();
            }
        }
    }
}
