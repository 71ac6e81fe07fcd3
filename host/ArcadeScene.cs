// The "Arcade" scene: a ball-drop board. Space or a click drops a ball from the top; it falls through the layout's
// pegs (each counts its hits on a label), may take the gold coin, scores the first region it leaves (x2 to x10) and
// ends on the "antiball" floor. One overlay Canvas holds the score, the balls sent and the labels the pegs and
// regions place at their screen points.
using UnityEngine;
using TMPro;
using static Host.Builder;

namespace Host
{
    public static class ArcadeScene
    {
        public static void Build()
        {
            MainMenuScene.Common();
            GameObject canvas = Canvas("Canvas");
            canvas.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;

            GameObject go = Obj("Spawner", null);
            Spawner spawner = go.AddComponent<Spawner>();
            spawner.coinSound = MainMenuScene.Sound("CoinSound", go.transform);
            spawner.spawnPoint = new Vector3(0f, 4.5f, 0f);
            spawner.textScore = Label("ScoreText", canvas.transform, "0", -760, 480, 300, 60);
            spawner.textBallsSent = Label("BallsSentText", canvas.transform, "Balls sent: 0", -760, 420, 300, 60);
            TextMeshProUGUI label = Prefab(() => Label("Label", null, "", 0, 0, 120, 40).gameObject).GetComponent<TextMeshProUGUI>();
            spawner.layouts.Add(Prefab(() => Layout(label)).GetComponent<Layout>());
            spawner.gold = Prefab(() =>
            {
                GameObject gold = WorldSprite("Gold", null, 0f, 0f, 0.4f, 0.4f);
                gold.Add<CircleCollider2D>();
                gold.AddComponent<ArcadeGold>();
                return gold;
            });
            spawner.ball = Prefab(() =>
            {
                GameObject ballObject = WorldSprite("Ball", null, 0f, 0f, 0.4f, 0.4f);
                ballObject.tag = "ball";
                Ball ball = ballObject.AddComponent<Ball>();
                ball.rb = ballObject.Add<Rigidbody2D>();
                ballObject.Add<CircleCollider2D>();
                ball.audioSource = MainMenuScene.Sound("BallHit", ballObject.transform, 0.2f);
                return ballObject;
            });
        }

        /// <summary>The board: walls, five rows of pegs, five regions across the bottom, the antiball floor under
        /// them and two places for the gold.</summary>
        static GameObject Layout(TextMeshProUGUI label)
        {
            GameObject go = Obj("Layout", null);
            Layout layout = go.AddComponent<Layout>();
            WorldSprite("Wall", go.transform, -4.2f, 0f, 0.2f, 10.8f).Add<BoxCollider2D>();
            WorldSprite("Wall", go.transform, 4.2f, 0f, 0.2f, 10.8f).Add<BoxCollider2D>();
            int[] pegsInRow = { 1, 2, 3 };
            for (int row = 0; row < pegsInRow.Length; row++)
                for (int i = 0; i < pegsInRow[row]; i++)
                {
                    GameObject peg = WorldSprite("Peg", go.transform, (i - (pegsInRow[row] - 1) / 2f) * 1.6f, 2.5f - row * 1.5f, 0.5f, 0.5f);
                    peg.Add<CircleCollider2D>();
                    peg.AddComponent<AudioSource>().clip = Assets.Clip("PegHit", 0.2f);
                    peg.AddComponent<CounterPeg>().Set("textTimesHit", label);
                }
            float[] values = { 2f, 5f, 10f, 5f, 2f };
            for (int i = 0; i < values.Length; i++)
            {
                GameObject region = WorldSprite("Region", go.transform, (i - 2) * 1.6f, -3f, 1.6f, 1f);
                region.Add<BoxCollider2D>().isTrigger = true;
                region.AddComponent<Region>().Set("textRegionValue", label).regionValue = values[i];
            }
            GameObject floor = WorldSprite("Floor", go.transform, 0f, -4.6f, 8.4f, 0.4f);
            floor.tag = "antiball";
            floor.Add<BoxCollider2D>();
            layout.goldSpawnPoints.Add(new Vector3(-2.4f, -1.5f, 0f));
            layout.goldSpawnPoints.Add(new Vector3(2.4f, -1.5f, 0f));
            return go;
        }
    }
}
