// The Arcade scene: a dropped ball scoring its pegs, the gold and its region, and the first-region rule.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test starts the Arcade scene in a TestGame and drives it with key, click and wait
    /// commands. It can also move the ball itself, then reads the Spawner's totalScore, the pegs'
    /// hit counts and the Canvas texts. A ball's score is the sum of its peg hits plus the value of
    /// one region or gold piece. The tests pin down that sum, check that a ball is removed within a
    /// few seconds, and check that only the first region a ball leaves counts.
    /// </summary>
    public class ArcadeTests
    {
        [Fact]
        public void SpaceDropsABallThatScoresItsPegsAndRegionUntilTheFloorTakesIt()
        {
            using (TestGame game = new TestGame().Start("Arcade"))
            {
                game.Do("key Space");
                Assert.NotNull(game.Find("Ball(Clone)"));
                // Three seconds is long enough for the dropped ball to fall through the pegs and
                // be removed by the floor.
                game.Do("wait 3");
                Assert.Null(game.Find("Ball(Clone)"));

                Spawner spawner = Object.FindObjectOfType<Spawner>();
                CounterPeg[] pegs = Object.FindObjectsByType<CounterPeg>(FindObjectsSortMode.None);
                int hits = pegs.Sum(p => p.timesHit);
                // The top peg is under the spawn point: always hit, its label says so.
                Assert.Equal(1, pegs[0].timesHit);
                // Each peg hit adds one point, so taking the summed hits away must leave exactly
                // one region value. For example, four hits and the x5 region give a totalScore of
                // 9.
                Assert.Contains(spawner.totalScore - hits, new[] { 2f, 5f, 10f });
                string canvas = game.Show("Canvas");
                Assert.Contains("ScoreText text=\"" + spawner.totalScore + "\"", canvas);
                Assert.Contains("BallsSentText text=\"Balls sent: 1\"", canvas);
                Assert.Contains("Label(Clone) text=\"1\"", canvas);
                game.AssertNoExceptions();
            }
        }

        [Fact]
        public void AClickDropsABallAndTheGoldItMeetsAddsItsValue()
        {
            using (TestGame game = new TestGame().Start("Arcade"))
            {
                game.Do("click Canvas/ScoreText");
                GameObject ball = game.Find("Ball(Clone)");
                ArcadeGold gold = Object.FindObjectOfType<ArcadeGold>();
                // The ball is placed half a unit above the gold so it lands on it well within half
                // a second. A score of exactly 10 means no peg or region has scored yet.
                ball.transform.position = gold.transform.position + new Vector3(0f, 0.5f, 0f);
                game.Do("wait 0.5");
                Assert.Null(game.Find("Gold(Clone)"));
                Assert.Equal(10f, Object.FindObjectOfType<Spawner>().totalScore);
                Assert.Contains("Balls sent: 1", game.Show("Canvas/BallsSentText"));
            }
        }

        [Fact]
        public void ABallLeavingTwoRegionsScoresTheFirstOnly()
        {
            using (TestGame game = new TestGame().Start("Arcade"))
            {
                game.Do("key Space");
                Rigidbody2D ball = game.Find("Ball(Clone)").GetComponent<Rigidbody2D>();
                // In the x2 region at the left, rolling right through the x5 one and out of the x10 one.
                ball.position = new Vector2(-3.2f, -3f);
                ball.linearVelocity = new Vector2(8f, 0f);
                game.Do("wait 0.1");
                // After 0.1 s the ball is still inside the first region, and entering a region
                // scores nothing.
                Assert.Equal(0f, Object.FindObjectOfType<Spawner>().totalScore);
                game.Do("wait 0.2");
                // By 0.3 s it has left the x2 region, so exactly 2 is added.
                Assert.Equal(2f, Object.FindObjectOfType<Spawner>().totalScore);
                game.Do("wait 1");
                Assert.Null(game.Find("Ball(Clone)"));
                // Leaving the x5 and x10 regions later adds nothing, so the total stays at the
                // first region's value.
                Assert.Equal(2f, Object.FindObjectOfType<Spawner>().totalScore);
            }
        }
    }
}
