/*
 * Runs the round. On start it picks a random layout, spawns it and places one gold piece at one of
 * that layout's gold points. Each frame a space press or left-mouse release launches a ball at a
 * jittered spawn point, and the score and ball-count labels are refreshed. Other scripts add to
 * totalScore directly and call PlayCoinSound.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Spawner : MonoBehaviour
{
    public AudioSource coinSound;

    public List<Layout> layouts = new List<Layout>();
    public Layout activeLayout;

    [Header("Spawn settings")]
    public Vector3 spawnPoint = Vector3.zero;
    public float spawnPointRandomness = 0.4f;

    [Header("Gold")]
    public GameObject gold;
    public List<Vector3> goldSpawnPoints = new List<Vector3>();

    [Header("Ball")]
    public GameObject ball;
    public bool randomize;
    public float bounceRandomness;

    [Header("TextMeshes")]
    public TextMeshProUGUI textScore;
    public TextMeshProUGUI textBallsSent;
    
    public float totalScore;
    public int ballsSent;
    /// <summary>
    /// Only the rounded copy of the float score is shown, so fractional region bonuses are hidden
    /// on screen.
    /// </summary>
    public int totalScoreInt; //For displaying on screen, to make it look nicer

    void Start()
    {
        SelectRandomLayout();
        // A copy of the chosen layout prefab is spawned; activeLayout still refers to the prefab,
        // not the copy.
        Instantiate(activeLayout.gameObject);
        SpawnGold();
    }

    void Update()
    {
        // Releasing the mouse button, not pressing it, fires a shot, so one click launches one
        // ball.
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonUp(0))
        {
            Ball newBall = Instantiate(ball,
                new Vector3(spawnPoint.x + Random.Range(-spawnPointRandomness, spawnPointRandomness), spawnPoint.y, spawnPoint.z),Quaternion.identity)
                .GetComponent<Ball>();

            // Each new ball gets the spawner's bounce settings in place of the values on its
            // prefab.
            newBall.randomizationCoefficient = bounceRandomness;
            newBall.randomize = randomize;

            ballsSent++;
        }

        // Mathf.RoundToInt rounds halves to even, e.g. 2.5 shows as 2 and 3.5 as 4.
        totalScoreInt = Mathf.RoundToInt(totalScore);

        textScore.SetText(totalScoreInt.ToString());
        textBallsSent.SetText("Balls sent: " + ballsSent.ToString());
    }

    public void SelectRandomLayout()
    {
        // The integer overload of Random.Range excludes the maximum, so any index from 0 to
        // layouts.Count - 1 can be picked.
        int randLayoutIndex = Random.Range(0, layouts.Count);
        activeLayout = layouts[randLayoutIndex];

        goldSpawnPoints.Clear();
        // goldSpawnPoints now refers to the active layout's own list.
        goldSpawnPoints = activeLayout.goldSpawnPoints;
    }
    
    public void SpawnGold()
    {
        int goldSpawnPointsCount = goldSpawnPoints.Count;
        // One point is picked at random; SpawnGold places a single gold piece for each call.
        int randGoldIndex = Random.Range(0, goldSpawnPointsCount);
        
        Instantiate(gold, goldSpawnPoints [randGoldIndex], Quaternion.identity);
    }

	public void PlayCoinSound()
	{
        coinSound.Play();
	}

}
