/*
 * A shell game: paying one ticket starts a round in which one oyster gets the pearl, all oysters
 * open for a preview and then close, and random pairs are swapped by tweens. Clicks count only
 * while roundActive is true and isBusy is false. The reveal then pays gold and raises difficulty
 * on a win, or resets difficulty on a loss. CacheStartPositions must run before a round, because
 * ResetPositions reads startPositions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OysterShuffleMinigameManager : MonoBehaviour
{
    [Header("Oysters")]
    public Oyster[] oysters;

    [Header("Timing")]
    public float previewDuration = 1.5f;
    /// <summary>
    /// Seconds each swap tween takes, so a smaller value means faster shuffling. Each win
    /// multiplies it by 0.95 (0.4 becomes 0.38), and a loss restores 0.4.
    /// </summary>
    public float shuffleSpeed = 0.4f;
    /// <summary>
    /// Raised by one per win and reset to 5 on a loss. The gold reward is computed from how far it
    /// sits above 5.
    /// </summary>
    public int shuffleCount = 5;
    public float delayBetweenShuffles = 0.1f;

    /// <summary>
    /// True while a round or a reveal coroutine runs, which blocks StartRound and clicks.
    /// </summary>
    public bool isBusy;
    /// <summary>
    /// True only between the end of shuffling and the next click.
    /// </summary>
    public bool roundActive;

    private Vector3[] startPositions;

    public GameObject playButton;

    public void StartOysterShuffleMinigame()
    {
        if (GameManagerTB.Instance.ticketAmount > 0)
        {
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("ClickGeneral").GetComponent<AudioSource>());

            GameManagerTB.Instance.DisplayInPlaceTicketChangeIndicator(-1, playButton.transform, 1f);
            GameManagerTB.Instance.ticketAmount -= 1;

            GameManagerTB.Instance.totalNumOfBeachFairGamesPlayed += 1;

            // Checked on every paid play, so Achieve is called again on each play once the count
            // reaches a threshold.
            if (GameManagerTB.Instance.totalNumOfBeachFairGamesPlayed >= 15)
            {
                SteamAchievementManager.Instance.Achieve("ach43");
            }

            if (GameManagerTB.Instance.totalNumOfBeachFairGamesPlayed >= 50)
            {
                SteamAchievementManager.Instance.Achieve("ach51");
            }

            BeachFairManager.Instance.mapButton.GetComponent<UnityEngine.UI.Button>().interactable = false;
            GameManagerTB.Instance.UpdateTicketAmountText();

            playButton.GetComponent<UnityEngine.UI.Button>().interactable = false;

            CacheStartPositions();
            StartRound();
        }
        else
        {
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UINegative").GetComponent<AudioSource>());

            // Looks up the clone by name so that repeated presses show at most one no-tickets
            // message.
            if (GameObject.Find("YouHaveNoTicketsMessagePrefab(Clone)") == null)
            {
                Instantiate(GameManagerTB.Instance.youHaveNoItemsTicketsMessagePrefab, GameObject.Find("BeachFair").transform);
            }
        }
    }

    /// <summary>
    /// After any number of swaps, oysters[i] is the oyster standing at slot i, so re-caching on
    /// each play records the same slot positions by index.
    /// </summary>
    void CacheStartPositions()
    {
        startPositions = new Vector3[oysters.Length];

        for (int i = 0; i < oysters.Length; i++)
        {
            startPositions[i] = oysters[i].transform.position;
            oysters[i].Initialize(this);
        }
    }

    public void StartRound()
    {
        if (isBusy)
            return;

        StartCoroutine(RoundRoutine());
    }

    IEnumerator RoundRoutine()
    {
        isBusy = true;
        roundActive = false;

        ResetPositions();
        AssignPearl();

        // OpenAllForPreview opens every oyster at once and yields one frame before the preview
        // wait starts.
        yield return OpenAllForPreview();

        yield return new WaitForSeconds(previewDuration);

        CloseAll();

        // A fixed 1.5-second wait separates the closing from the first swap.
        yield return new WaitForSeconds(1.5f);

        yield return ShuffleRoutine();

        roundActive = true;
        isBusy = false;
    }

    void AssignPearl()
    {
        int index = Random.Range(0, oysters.Length);

        for (int i = 0; i < oysters.Length; i++)
        {
            // Exactly one oyster ends up with HasPearl true.
            oysters[i].HasPearl = (i == index);
        }
    }

    void ResetPositions()
    {
        for (int i = 0; i < oysters.Length; i++)
        {
            oysters[i].transform.position = startPositions[i];
        }
    }

    IEnumerator OpenAllForPreview()
    {
        foreach (var oyster in oysters)
        {
            oyster.Open();
        }
        yield return null;
    }

    void CloseAll()
    {
        foreach (var oyster in oysters)
        {
            if (oyster.transform.GetChild(0).GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.GetCurrent(0).Animation.Name.StartsWith("close"))
            {
                oyster.Close();
            }
        }
    }

    IEnumerator ShuffleRoutine()
    {
        for (int i = 0; i < shuffleCount; i++)
        {
            int a = Random.Range(0, oysters.Length);
            int b = Random.Range(0, oysters.Length);

            // Rerolls b until it differs from a, so the loop ends only when there are at least two
            // oysters.
            while (a == b)
                b = Random.Range(0, oysters.Length);

            yield return StartCoroutine(SwapOysters(a, b));
            yield return new WaitForSeconds(delayBetweenShuffles);
        }
    }

    IEnumerator SwapOysters(int a, int b)
    {
        Vector3 posA = oysters[a].transform.position;
        Vector3 posB = oysters[b].transform.position;

        bool finishedA = false;
        bool finishedB = false;

        // Both tweens run at the same time and each sets its own flag when it completes.
        LeanTween.move(oysters[a].gameObject, posB, shuffleSpeed)
            .setEaseInOutSine()
            .setOnComplete(() => finishedA = true);
        LeanTween.move(oysters[b].gameObject, posA, shuffleSpeed)
            .setEaseInOutSine()
            .setOnComplete(() => finishedB = true);

        // Resumes only after both tweens have finished, so the array swap below matches where the
        // oysters now stand.
        yield return new WaitUntil(() => finishedA && finishedB);

        GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("ClamSlide").GetComponent<AudioSource>());

        // Swap array entries so "which oyster was clicked" still works logically
        Oyster temp = oysters[a];
        oysters[a] = oysters[b];
        oysters[b] = temp;
    }

    public void OnOysterClicked(Oyster selected)
    {
        if (!roundActive || isBusy)
            return;

        StartCoroutine(RevealRoutine(selected));
    }

    IEnumerator RevealRoutine(Oyster selected)
    {
        // Clears roundActive at once so that further clicks are ignored during the reveal.
        isBusy = true;
        roundActive = false;

        selected.Open();

        yield return new WaitForSeconds(0.5f);

        if (selected.HasPearl)
        {
            Debug.Log("WIN!");

            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("PearlFound").GetComponent<AudioSource>());

            shuffleCount += 1;
            shuffleSpeed *= 0.95f;

            // shuffleCount was already raised, so the first win gives 6 - 5 = 1 and 50 + 0 * 5 =
            // 50 gold, and the second consecutive win gives 55.
            int shuffleRoundsAfterFive = shuffleCount - 5;
            int goldToGainBasedOnShuffleRounds = 50 + (shuffleRoundsAfterFive - 1) * 5;

            GameManagerTB.Instance.DisplayInPlaceGoldChangeIndicator(goldToGainBasedOnShuffleRounds, selected.transform, 1, true);
            GameManagerTB.Instance.goldAmount += goldToGainBasedOnShuffleRounds;
            GameManagerTB.Instance.UpdateGoldAmountText();

            GameObject.Find("BeachFair").GetComponent<BeachFairManager>().confetti.freeze = false;
            GameObject.Find("BeachFair").GetComponent<BeachFairManager>().confetti.AnimationState.SetAnimation(0, "animation", false);
        }
        else
        {
            Debug.Log("LOSE!");

            shuffleCount = 5;
            shuffleSpeed = 0.4f;

            // On a loss, opens the oyster that held the pearl so the player can see where it was.
            foreach (var oyster in oysters)
            {
                if (oyster.HasPearl)
                {
                    oyster.Open();
                    break;
                }
            }
        }

        yield return new WaitForSeconds(2f);

        CloseAll();

        yield return new WaitForSeconds(1f);

        // roundActive stays false, so another round needs the play button and another ticket.
        isBusy = false;
        playButton.GetComponent<UnityEngine.UI.Button>().interactable = true;
        BeachFairManager.Instance.mapButton.GetComponent<UnityEngine.UI.Button>().interactable = true;
    }
}
