/*
 * Runs the timed fruit round: StartFruitMinigame spends a ticket, sets a 15 s timer and starts a
 * coroutine that drops fruit from the spawn point, while Update counts the timer down and ends the
 * round. Fruit and FruitBasket read Instance to add to the score and to check the time left.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class FruitCollectorMinigameManager : MonoBehaviour
{
    public List<GameObject> fruitPrefabs = new List<GameObject>();
    public float remainingTime;
    [Range(0f, 1f)]
    public float doubleSpawnChance = 0.2f;
    public float doubleSpawnDelay = 0.3f;
    public GameObject playButton;
    public int fruitsCollected;
    public TMP_Text scoreText;
    public TMP_Text timerText;
    public static FruitCollectorMinigameManager Instance;
    /// <summary>
    /// Kept so Update can stop the spawn loop when time runs out.
    /// </summary>
    private Coroutine currentCoroutine;

    private void Awake()
    {
        Instance = this;
    }

    public void StartFruitMinigame()
    {
        if (GameManagerTB.Instance.ticketAmount > 0)
        {
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("ClickGeneral").GetComponent<AudioSource>());

            GameManagerTB.Instance.DisplayInPlaceTicketChangeIndicator(-1, playButton.transform, 1f);

            GameManagerTB.Instance.ticketAmount--;

            GameManagerTB.Instance.totalNumOfBeachFairGamesPlayed++;

            if(GameManagerTB.Instance.totalNumOfBeachFairGamesPlayed >= 15)
            {
                SteamAchievementManager.Instance.Achieve("ach43");
            }

            if(GameManagerTB.Instance.totalNumOfBeachFairGamesPlayed >= 50)
            {
                SteamAchievementManager.Instance.Achieve("ach51");
            }

            BeachFairManager.Instance.mapButton.GetComponent<UnityEngine.UI.Button>().interactable = false;
            GameManagerTB.Instance.UpdateTicketAmountText();

            // Setting this above 0 starts the countdown in Update on the next frame.
            remainingTime = 15f;
            fruitsCollected = 0;
            UpdateScoreText();
            currentCoroutine = StartCoroutine(FruitMinigameCoroutine());

            playButton.GetComponent<UnityEngine.UI.Button>().interactable = false;
        }
        else
        {
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UINegative").GetComponent<AudioSource>());

            if (GameObject.Find("YouHaveNoTicketsMessagePrefab(Clone)") == null)
            {
                Instantiate(GameManagerTB.Instance.youHaveNoItemsTicketsMessagePrefab, GameObject.Find("BeachFair").transform);
            }
        }
    }

    private System.Collections.IEnumerator FruitMinigameCoroutine()
    {
        // Spawning stops once fewer than 3 s remain, while Update keeps the timer running to 0.
        while (remainingTime >= 3f)
        {
            yield return new WaitForSeconds(Random.Range(0.75f, 1.25f));

            if (Random.value < doubleSpawnChance)
            {
                // One offset lies left of the spawn point and one right; swapping half the time
                // lets the first of the pair fall on either side.
                float leftOffset = Random.Range(-8f, -3f);
                float rightOffset = Random.Range(3f, 8f);
                if (Random.value < 0.5f)
                {
                    (rightOffset, leftOffset) = (leftOffset, rightOffset);
                }
                SpawnFruit(leftOffset);
                yield return new WaitForSeconds(doubleSpawnDelay);
                SpawnFruit(rightOffset);
            }
            else
            {
                SpawnFruit();
            }
        }
    }

    /// <summary>
    /// Without an offset the fruit lands anywhere in [-8, 8] around the spawn point.
    /// </summary>
    private void SpawnFruit(float? xOffset = null)
    {
        Transform spawnPoint = GameObject.Find("FruitSpawnPoint").transform;
        GameObject fruitPrefab = fruitPrefabs[Random.Range(0, fruitPrefabs.Count)];
        float xAdjustment = xOffset ?? Random.Range(-8f, 8f);
        GameObject fruitInstance = Instantiate(
            fruitPrefab,
            new Vector3(spawnPoint.position.x + xAdjustment, spawnPoint.position.y, spawnPoint.position.z),
            Quaternion.identity
        );
        // Reparented under the minigame root, with its scale reset to one and a random tilt of -30
        // to 29 degrees, since the integer Range excludes its maximum.
        fruitInstance.transform.SetParent(GameObject.Find("FruitCollectorMinigame(Clone)").transform);
        fruitInstance.transform.localScale = Vector3.one;
        fruitInstance.transform.rotation = Quaternion.Euler(0f, 0f, Random.Range(-30, 30));
        // Uses Basket's sibling index plus one as this fruit's index under its own parent.
        fruitInstance.transform.SetSiblingIndex(GameObject.Find("Basket").transform.GetSiblingIndex() + 1);
    }

    public void UpdateScoreText()
    {
        scoreText.text = fruitsCollected.ToString();
    }

    void Update()
    {
        // Exactly 0 matches neither branch, so the end-of-round block runs once: the frame that
        // overshoots below 0 clamps it to 0.
        if (remainingTime > 0)
        {
            remainingTime -= Time.deltaTime;
        }
        else if (remainingTime < 0)
        {
            remainingTime = 0;
            // Stops the spawn loop if it is still running; it already ends by itself below 3 s.
            StopCoroutine(currentCoroutine);
            GameObject.Find("BeachFair").GetComponent<BeachFairManager>().confetti.freeze = false;
            GameObject.Find("BeachFair").GetComponent<BeachFairManager>().confetti.AnimationState.SetAnimation(0, "animation", false);
            playButton.GetComponent<UnityEngine.UI.Button>().interactable = true;
            BeachFairManager.Instance.mapButton.GetComponent<UnityEngine.UI.Button>().interactable = true;
        }

        // F0 rounds, so 14.6 s shows as 15.
        timerText.text = remainingTime.ToString("F0");
    }
}
