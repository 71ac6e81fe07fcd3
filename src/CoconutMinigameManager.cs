/*
 * Runs a coconut-matching minigame. StartMinigame spends one ticket, resets every coconut to its
 * closed look and gives each one a reward drawn by weight. OnCoconutRevealed then tallies each
 * reveal by reward name. The first name to reach matchesToWin ends the round: it re-enables the
 * play and map buttons, plays confetti, pulses the matching coconuts and pays coins for the coin
 * rewards. The two methods share gameEnded, canPlay and the revealedCounts tally, so a round has
 * to start before reveals mean anything.
 */
using UnityEngine;

using System.Collections.Generic;
using UnityEngine.UI;
using System;
using System.Linq;
public class CoconutMinigameManager : MonoBehaviour
{
    [System.Serializable]
    public class RewardType
    {
        public string name;
        public Sprite icon;
        [Range(1, 100)]
        public int weight = 1; // Chance is weight / total of all weights
    }
    [Header("Reward Settings")]
    public List<RewardType> rewardTypes;
    public int matchesToWin = 3;

    /// <summary>
    /// Count of revealed coconuts per reward name for the current round; it is cleared at each
    /// start, so counts never carry over between rounds.
    /// </summary>
    private Dictionary<string, int> revealedCounts = new Dictionary<string, int>();

    [Header("Coconuts")]
    public List<Coconut> coconuts;
    public bool gameEnded;
    public bool canPlay;
    public GameObject playButton;

    /// <summary>
    /// Assigned in Awake to whichever instance woke last.
    /// </summary>
    public static CoconutMinigameManager Instance;
    void Awake()
    {
        Instance = this;
    }

    public void StartMinigame() {
        // With no tickets, the else branch only plays a negative sound and shows a no-tickets
        // message once, leaving the board as it was.
        if (GameManagerTB.Instance.ticketAmount > 0) {
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("ClickGeneral").GetComponent<AudioSource>());
            GameManagerTB.Instance.DisplayInPlaceTicketChangeIndicator(-1, playButton.transform, 1f);
            GameManagerTB.Instance.ticketAmount -= 1;
            GameManagerTB.Instance.totalNumOfBeachFairGamesPlayed += 1;
            // Both thresholds are checked on every start, so once the count passes them Achieve is
            // called again in each later game.
            if (GameManagerTB.Instance.totalNumOfBeachFairGamesPlayed >= 15) {
                SteamAchievementManager.Instance.Achieve("ach43");
            }
            if (GameManagerTB.Instance.totalNumOfBeachFairGamesPlayed >= 50) {
                SteamAchievementManager.Instance.Achieve("ach51");
            }
            // In this file the map button is turned back on only when a round is won in
            // OnCoconutRevealed.
            BeachFairManager.Instance.mapButton.GetComponent<Button>().interactable = false;
            GameManagerTB.Instance.UpdateTicketAmountText();
            gameEnded = false;
            canPlay = true;
            playButton.GetComponent<Button>().interactable = false;
            revealedCounts.Clear();
            foreach (Coconut coconut in coconuts)
            {
                coconut.gameObject.SetActive(true);
                coconut.transform.GetChild(0).GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "close", true);
                coconut.GetComponent<Image>().sprite = coconut.GetComponent<Coconut>().coconutClosedSprite;
                coconut.GetComponent<RectTransform>().sizeDelta = new Vector2(coconut.GetComponent<Coconut>().coconutClosedSprite.rect.width, coconut.GetComponent<Coconut>().coconutClosedSprite.rect.height);
                coconut.GetComponent<Coconut>().rewardImage.GetComponent<CanvasGroup>().alpha = 0;
                coconut.GetComponent<Coconut>().rewardImage.transform.localPosition = new Vector2(0, 0);
                coconut.GetComponent<Coconut>().isRevealed = false;

                // Each coconut draws on its own, so nothing guarantees that any reward appears
                // matchesToWin times in a round.
                RewardType reward = GetWeightedRandomReward();
                coconut.AssignReward(reward, this);
            }
        }
        else {
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UINegative").GetComponent<AudioSource>());
            if (GameObject.Find("YouHaveNoTicketsMessagePrefab(Clone)") == null)
            {
                Instantiate(GameManagerTB.Instance.youHaveNoItemsTicketsMessagePrefab, GameObject.Find("BeachFair").transform);
            }
        }
    }

    RewardType GetWeightedRandomReward()
    {
        int totalWeight = 0;
        foreach (var r in rewardTypes) totalWeight += r.weight;

        // Example: weights 10, 30 and 60 give a total of 100, and the integer Range returns 0 to
        // 99. A roll of 25 passes the first bucket (cumulative 10) and is under 40, so the second
        // reward is picked.
        int roll = UnityEngine.Random.Range(0, totalWeight);
        int cumulative = 0;

        foreach (var r in rewardTypes)
        {
            cumulative += r.weight;
            if (roll < cumulative)
                return r;
        }

        // Reached only if no bucket caught the roll, as when the weights sum to zero and every
        // check compares against zero.
        return rewardTypes[0]; // fallback
    }

    public void OnCoconutRevealed(string rewardName)
    {
        // Reveals after a win are ignored, so only one reward wins per round.
        if (gameEnded) return;

        if (!revealedCounts.ContainsKey(rewardName))
            revealedCounts[rewardName] = 0;

        revealedCounts[rewardName]++;

        // Example: with matchesToWin at 3, the third revealed "Coin100" ends the round.
        if (revealedCounts[rewardName] >= matchesToWin)
        {
            gameEnded = true;
            canPlay = false;
            playButton.GetComponent<Button>().interactable = true;
            BeachFairManager.Instance.mapButton.GetComponent<Button>().interactable = true;
            Debug.Log($"🏆 Player wins: {rewardName}!");
            GameObject.Find("BeachFair").GetComponent<BeachFairManager>().confetti.freeze = false;
            GameObject.Find("BeachFair").GetComponent<BeachFairManager>().confetti.AnimationState.SetAnimation(0, "animation", false);
            // Only coconuts already revealed with the winning name are pulsed; each one's parent
            // is scaled to 1.2 and back, ping-ponging twice.
            foreach (Coconut item in coconuts.Where(coconut => coconut.GetComponent<Coconut>().reward.name == rewardName && coconut.GetComponent<Coconut>().isRevealed)) {
                LeanTween.scale(item.transform.parent.gameObject, Vector3.one * 1.2f, 0.25f).setLoopPingPong(2);
            }
            // Reward names other than the four coin names leave this at 0, so the gold update
            // below adds nothing for them.
            var coinAmount = 0;
            if (rewardName == "Coin50") {
                coinAmount = 50;
            }
            else if (rewardName == "Coin100") {
                coinAmount = 100;
            }
            else if (rewardName == "Coin150") {
                coinAmount = 150;
            }
            else if (rewardName == "Coin200") {
                coinAmount = 200;
            }
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("CoconutSuccess").GetComponent<AudioSource>());
            GameManagerTB.Instance.goldAmount += coinAmount;
            GameManagerTB.Instance.UpdateGoldAmountText();
        }
    }
}
