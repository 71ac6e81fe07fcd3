/*
 * Runs a paid three-reel slot machine. Spin spends a ticket, locks the handle and map button, and
 * after a 0.5 s delay picks all three results before the reels start; StopReelsInOrder then stops
 * each reel on its chosen symbol with 0.7 s gaps, and CheckWin pays gold for three of a kind and
 * unlocks the buttons. A count of losing spins feeds a pity rule that forces three of a kind after
 * a losing streak.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class SlotMachineMinigameManager : MonoBehaviour
{
	/// <summary>
	/// Weights for symbols 0 to 3, drawn separately for each reel; with these values three of a
	/// kind comes up in about 17.9% of spins (0.55³ + 0.2³ + 0.15³ + 0.1³).
	/// </summary>
	public int[] symbolWeights = new int[] { 55, 20, 15, 10 }; // Adjust to make some symbols more likely.
	/// <summary>
	/// Filled before the reels start and read as each reel stops and in CheckWin; index i holds the
	/// symbol for reel i + 1.
	/// </summary>
	public int[] reelResults = new int[3];
	public Reel reel1;
	public Reel reel2;
	public Reel reel3;

	public TMP_Text resultText;

	[Header("Pity win")]
	public bool pityEnabled = true;
	public int spinsUntilPityWin = 10;
	/// <summary>
	/// Used only for forced wins; the weights total 85, so symbol 2 is chosen 40 times in 85.
	/// </summary>
	public int[] pityWinSymbolWeights = new int[] { 15, 25, 40, 5 };

	/// <summary>
	/// Counts spins since the last three of a kind; it changes only in CheckWin, after all reels
	/// have stopped.
	/// </summary>
	private int spinsSinceLastWin;

	public void Spin()
    {
        if (GameManagerTB.Instance.ticketAmount > 0)
        {
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("ClickGeneral").GetComponent<AudioSource>());
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("SlotMachineLever").GetComponent<AudioSource>());

            GameManagerTB.Instance.DisplayInPlaceTicketChangeIndicator(-1, GameObject.Find("SlotMachineRewardSpot").transform, 1f);
            GameManagerTB.Instance.ticketAmount -= 1; // Decrease ticket count by 1

            GameManagerTB.Instance.totalNumOfBeachFairGamesPlayed++;
            if (GameManagerTB.Instance.totalNumOfBeachFairGamesPlayed >= 15)
            {
                SteamAchievementManager.Instance.Achieve("ach43");
            }
            if (GameManagerTB.Instance.totalNumOfBeachFairGamesPlayed >= 50)
            {
                SteamAchievementManager.Instance.Achieve("ach51");
            }

            BeachFairManager.Instance.mapButton.GetComponent<Button>().interactable = false;

            GameManagerTB.Instance.UpdateTicketAmountText();
            GameObject.Find("MachineHandle").GetComponent<Button>().interactable = false;

            resultText.text = "";

            GameObject.Find("SkeletonGraphic (Handle)").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "anim", false);

            LeanTween.delayedCall(0.5f, () =>
            {
				GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("SlotMachineLoop").GetComponent<AudioSource>());

				// The results are decided here, before any reel moves; the reels only animate
				// toward them.
				GenerateReelResults();
                reel1.StartSpin();
                reel2.StartSpin();
                reel3.StartSpin();

                StartCoroutine(StopReelsInOrder());
            });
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

	IEnumerator StopReelsInOrder()
	{
		yield return new WaitForSeconds(0.7f);
		yield return StartCoroutine(reel1.StopSpin(reelResults[0]));
		GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("SlotMachineStop").GetComponent<AudioSource>());
        yield return new WaitForSeconds(0.7f);
		yield return StartCoroutine(reel2.StopSpin(reelResults[1]));

		if (reelResults[0] == reelResults[1])
		{
			// A matching pair passes 0.05f as Play's second argument, and a full match below
			// passes 0.1f; mismatches use the plain call.
			GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("SlotMachineStop").GetComponent<AudioSource>(), 0.05f);

		}
		else
		{
			GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("SlotMachineStop").GetComponent<AudioSource>());

		}
        yield return new WaitForSeconds(0.7f);

        yield return StartCoroutine(reel3.StopSpin(reelResults[2]));

		if (reelResults[0] == reelResults[1] && reelResults[1] == reelResults[2])
		{
			GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("SlotMachineStop").GetComponent<AudioSource>(), 0.1f);

		}
		else
		{
			GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("SlotMachineStop").GetComponent<AudioSource>());

		}

		Destroy(GameObject.Find("SlotMachineLoop(Clone)"));

		CheckWin();
	}

	void CheckWin()
	{
        if (reelResults[0] == reelResults[1] && reelResults[1] == reelResults[2])
        {
            int goldToGive = 0;

            // Symbol 2 pays the most, 300, and is also the most likely symbol of a forced win.
            if (reelResults[0] == 0)
            {
                goldToGive = 100;
            }

			if (reelResults[0] == 1)
			{
				goldToGive = 150;
			}

			if (reelResults[0] == 2)
			{
				goldToGive = 300;
			}

			if (reelResults[0] == 3)
			{
				goldToGive = 50;
			}

			GameObject.Find("BeachFair").GetComponent<BeachFairManager>().confetti.freeze = false;
			GameObject.Find("BeachFair").GetComponent<BeachFairManager>().confetti.AnimationState.SetAnimation(0, "animation", false);

			GameManagerTB.Instance.goldAmount += goldToGive;
			GameManagerTB.Instance.UpdateGoldAmountText();


			GameObject goldChangeIndicatorInstance = Instantiate(GameManagerTB.Instance.goldChangeIndicatorInPlacePrefab, GameObject.Find("SlotMachineRewardSpot").transform);
			goldChangeIndicatorInstance.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);

			goldChangeIndicatorInstance.transform.GetChild(0).GetComponent<TMP_Text>().text = "+ " + goldToGive.ToString();
			goldChangeIndicatorInstance.transform.GetChild(0).GetComponent<TMP_Text>().color = new Color32(158, 255, 176, 255);

			LeanTween.moveLocalY(goldChangeIndicatorInstance, 3f, 0.5f).setOnComplete(() =>
			{
				goldChangeIndicatorInstance.GetComponent<FadeAndDestroyObject>().FadeAndDestroy();
			});
			// Any three of a kind, natural or forced, resets the streak.
			spinsSinceLastWin = 0;
		}
		else
		{
			spinsSinceLastWin++;
		}

		GameObject.Find("MachineHandle").GetComponent<Button>().interactable = true;
		BeachFairManager.Instance.mapButton.GetComponent<Button>().interactable = true;
	}

	void GenerateReelResults()
	{
		// The comparison uses spinsUntilPityWin - 1 because the counter still holds the losses
		// before this spin: with 10, after nine straight losses the tenth spin is forced. With
		// pity on and a setting of 1 or less, every spin is forced.
		bool forceWin = pityEnabled && spinsSinceLastWin >= spinsUntilPityWin - 1;

		if (forceWin)
		{
			int symbolToWin = GetWeightedRandom(pityWinSymbolWeights);

			reelResults[0] = symbolToWin;
			reelResults[1] = symbolToWin;
			reelResults[2] = symbolToWin;
			return;
		}

		for (int i = 0; i < 3; i++)
		{
			reelResults[i] = GetWeightedRandom(symbolWeights);
		}
	}

	int GetWeightedRandom(int[] weights)
	{
		int totalWeight = 0;
		foreach (int weight in weights)
		{
			totalWeight += weight;
		}

		// The int overload returns 0 to totalWeight - 1, and the first index whose running sum
		// exceeds it wins; with 55, 20, 15, 10, a draw of 60 passes 55, stops at 75 and returns 1.
		int randomValue = Random.Range(0, totalWeight);
		int cumulativeWeight = 0;
		for (int i = 0; i < weights.Length; i++)
		{
			cumulativeWeight += weights[i];
			if (randomValue < cumulativeWeight)
			{
				return i;
			}
		}

		// Reached only if no running sum exceeds the draw, which can't happen while the total is
		// positive.
		return weights.Length - 1; // Fallback
	}
}
