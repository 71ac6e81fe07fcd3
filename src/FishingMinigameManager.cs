/*
 * Owns the fishing round: StartMinigame spends a ticket and starts the hook and fish ping-pong
 * tweens that the click detector later cancels, and SpawnFish fills empty fish spots, once at
 * Start and again during each reset.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FishingMinigameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the latest instance; other scripts reach this manager through it.
    /// </summary>
    public static FishingMinigameManager Instance;
    public GameObject hook;
    public GameObject playButton;
    public Transform railStart;
    public Transform railEnd;
    public bool isResettingFish = false;

    public List<GameObject> fishSpots = new List<GameObject>();
    public List<GameObject> fishPrefabs = new List<GameObject>();

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        SpawnFish();
    }

    public void StartMinigame()
    {
        if (GameManagerTB.Instance.ticketAmount > 0)
        {
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("ClickGeneral").GetComponent<AudioSource>());

            GameManagerTB.Instance.DisplayInPlaceTicketChangeIndicator(-1, playButton.transform, 1f);

            GameManagerTB.Instance.ticketAmount--;

            GameManagerTB.Instance.totalNumOfBeachFairGamesPlayed++;

            // Both checks run on every paid play once the count is reached, not only at the
            // crossing.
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
            playButton.GetComponent<UnityEngine.UI.Button>().interactable = false;
            // Moves 2.5 s each way between the current position and railEnd, looping until
            // cancelled; LeanTween.isTweening(hook) relies on it.
            LeanTween.move(hook, railEnd, 2.5f).setLoopPingPong();
            foreach (var fishSpot in fishSpots)
            {
                // Each fish bobs to its own random local y in [-20, 15] and back every 0.5 s.
                LeanTween.moveLocalY(fishSpot.transform.GetChild(0).gameObject, UnityEngine.Random.Range(-20f, 15f), 0.5f).setLoopPingPong();
            }
        }
        else
        {
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UINegative").GetComponent<AudioSource>());

            // Only one no-tickets message is created while one exists.
            if (GameObject.Find("YouHaveNoTicketsMessagePrefab(Clone)") == null)
            {
                Instantiate(GameManagerTB.Instance.youHaveNoItemsTicketsMessagePrefab, GameObject.Find("BeachFair").transform);
            }
        }
    }

    public void SpawnFish()
    {
        foreach (var fishPrefab in fishPrefabs)
        {
            // The empty-spot list is rebuilt on every pass, so each prefab lands in a different
            // empty spot chosen at random.
            GameObject fishSpot = fishSpots.Where(x => x.transform.childCount == 0).ToList()[Random.Range(0, fishSpots.Where(x => x.transform.childCount == 0).ToList().Count)];
            GameObject instantiatedFish = Instantiate(fishPrefab, fishSpot.transform);
            instantiatedFish.transform.SetParent(fishSpot.transform);
            if (isResettingFish == true)
            {
                // During a reset the fish starts 125 units below its spot so the caller can tween
                // it up to 0.
                instantiatedFish.transform.localPosition = new Vector3(0f, -125f, 0f);
            }
        }
    }
}
