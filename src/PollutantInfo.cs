/*
 * Shows one pollutant in a map area. Start looks up its data by id, then sets its image, threshold
 * and localized name. The tooltip shows collection progress for the area named by the grandparent
 * object. Each time it is enabled, after 0.1 s it fades itself out and records its id as cleaned
 * once that area's count reaches the threshold. An achievement is granted when every pollutant is
 * cleaned. Update turns the tooltip off while an item is in hand, unless one of several named
 * panels exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class PollutantInfo : MonoBehaviour
{
	public Pollutant pollutant;
	public int id;
	public Image pollutantImage;
	public int thresholdToClean;
	public string localizedName;

	private void Start()
	{
		pollutant = GameManagerTB.Instance.pollutants.GetPollutantById(id);
		FillPollutantInfo();
	}

	private void OnEnable()
	{
		LeanTween.delayedCall(0.1f, () => 
		{
			CheckIfThresholdReached();
		});
	}

	public void FillPollutantInfo()
	{
		pollutantImage.sprite		= pollutant.Image;
		pollutantImage.SetNativeSize();
		thresholdToClean			= pollutant.ThresholdToClean;
		// The name field is chosen by reflection as "Name" plus the language suffix; then "/z" and
		// full-width punctuation are replaced with ASCII forms.
		localizedName				= ((string)pollutant.GetType().GetField("Name" + LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(pollutant))
									.Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？","?").Replace("（", "(").Replace("）", ")").Replace("；", ";");

		LeanTween.delayedCall(0.1f, () => 
		{
			UpdateTooltipMessage();
		});
	}

	public void CheckIfThresholdReached()
	{
		// The area is chosen by the grandparent's name, and each area compares its own counter;
		// for any other name nothing hides.
		if ((GameManagerTB.Instance.numOfItemsCollectedFromBeach >= thresholdToClean && transform.parent.parent.name == "Beach(Scrollable)") ||
			(GameManagerTB.Instance.numOfItemsCollectedFromIsland1 >= thresholdToClean && transform.parent.parent.name == "Island1") ||
			(GameManagerTB.Instance.numOfItemsCollectedFromIsland2 >= thresholdToClean && transform.parent.parent.name == "Island2") ||
			(GameManagerTB.Instance.numOfItemsCollectedFromIsland3 >= thresholdToClean && transform.parent.parent.name == "Island3"))
		{
			LeanTween.alphaCanvas(GetComponent<CanvasGroup>(), 0f, 0.25f).setOnComplete(() =>
			{
				gameObject.SetActive(false);
			});
			// The Contains check keeps ids unique so the Count comparison below matches cleaned
			// pollutants.
			if (!GameManagerTB.Instance.pollutantsCleaned.Contains(this.id))
			{
				GameManagerTB.Instance.pollutantsCleaned.Add(this.id);
			}
		}

		// Runs on every check, even when this pollutant was not cleaned now.
		if (GameManagerTB.Instance.pollutantsCleaned.Count == GameManagerTB.Instance.pollutants.pollutants.Count)
		{
			SteamAchievementManager.Instance.Achieve("ach52");
		}
	}

	public void UpdateTooltipMessage()
	{
		int collectionProgress = 0;
		if (transform.parent.parent.name == "Beach(Scrollable)")
		{
			collectionProgress = GameManagerTB.Instance.numOfItemsCollectedFromBeach;
		}
		else if (transform.parent.parent.name == "Island1")
		{
			collectionProgress = GameManagerTB.Instance.numOfItemsCollectedFromIsland1;
		}
		else if (transform.parent.parent.name == "Island2")
		{
			collectionProgress = GameManagerTB.Instance.numOfItemsCollectedFromIsland2;
		}
		else if (transform.parent.parent.name == "Island3")
		{
			collectionProgress = GameManagerTB.Instance.numOfItemsCollectedFromIsland3;
		}

		// Format: the name in white, the shared pollutant text, then progress such as "3/10",
		// separated by <br>.
		GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = "<color=white>" + localizedName + "</color><br>" +
																			GameManagerTB.Instance.localizedPollutantText + 
																			"<br>" +  collectionProgress.ToString() + "/" + thresholdToClean.ToString();
	}

	private void Update()
	{
		// While any of these panels exists, the tooltip's enabled state is left unchanged.
		if (GameObject.Find("Map(Clone)") != null ||
			GameObject.Find("TutorialMessage(Clone)") != null ||
			GameObject.Find("FruitPanel(Clone)") != null ||
			GameObject.Find("RockBreakingMinigame(Clone)") != null)
		{
			return;
		}
		if (GameManagerTB.Instance.hasItemInHand)
		{
			GetComponent<LanleLor.TooltipDemo.ReactToPointer>().enabled = false;
		}
		else
		{
			GetComponent<LanleLor.TooltipDemo.ReactToPointer>().enabled = true;
		}
	}
}
