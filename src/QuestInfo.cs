using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One listing on the quest board. It shows the quest and its progress; a finished quest shows
/// claimButton until its reward is claimed, and a claimed one shows the completed sprite. quest must
/// be assigned before Start (QuestListPanel).
/// </summary>
public class QuestInfo : MonoBehaviour
{
    public Quest quest;

    public Image questImage;
    public TMP_Text questNameText;
    public TMP_Text questDescriptionText;
    public TMP_Text rewardText;
    public TMP_Text progressText;
    public GameObject claimButton;

    public float progress;

    private void Start()
    {
        FillQuestInfo();
    }

    public void FillQuestInfo()
    {
        string suffix = LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex);
        questNameText.text = Clean((string)quest.GetType().GetField("Name" + suffix).GetValue(quest));
        questDescriptionText.text = Clean((string)quest.GetType().GetField("Description" + suffix).GetValue(quest));
        rewardText.text = quest.RewardAmount.ToString("N0");

        progress = ReadProgress();
        progressText.text = Mathf.FloorToInt(progress * 100f) + "%";

        bool completed = GameManagerTB.Instance.completedQuests.Contains(quest.Id);
        bool claimable = progress == 1f && !completed && !DemoManager.instance.IsDemo();
        claimButton.SetActive(claimable);

        if (completed)
        {
            questImage.sprite = GameManagerTB.Instance.completedQuestSprite;
        }
        else
        {
            questImage.sprite = progress == 1f ? quest.Image : quest.GrayImage;
        }
    }

    /// <summary>
    /// The claim button's click. Pays RewardAmount in tickets when RewardType names tickets, in
    /// gold otherwise, and marks the quest completed.
    /// </summary>
    public void ClaimReward()
    {
        if (GameManagerTB.Instance.completedQuests.Contains(quest.Id) || progress != 1f || DemoManager.instance.IsDemo())
        {
            return;
        }

        GameManagerTB.Instance.completedQuests.Add(quest.Id);
        GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("BuySomething").GetComponent<AudioSource>());

        if (quest.RewardType != null && quest.RewardType.ToLowerInvariant().Contains("ticket"))
        {
            GameManagerTB.Instance.DisplayInPlaceTicketChangeIndicator(quest.RewardAmount, claimButton.transform, 1f);
            GameManagerTB.Instance.ticketAmount += quest.RewardAmount;
            GameManagerTB.Instance.UpdateTicketAmountText();
        }
        else
        {
            GameManagerTB.Instance.DisplayInPlaceGoldChangeIndicator(quest.RewardAmount, claimButton.transform, 1f, true);
            GameManagerTB.Instance.goldAmount += quest.RewardAmount;
            GameManagerTB.Instance.UpdateGoldAmountText();
        }

        FillQuestInfo();
    }

    /// <summary>
    /// The progress comes from the home's PlayerHomeManager.TrackProgress (the home may not have been
    /// visited yet when the map's board opens), which also lights the quest-board alert; the alert is
    /// put back as it was, since the board is open.
    /// </summary>
    private float ReadProgress()
    {
        GameObject alert = GameManagerTB.Instance.alertQuestBoard;
        bool alertActive = alert.activeSelf;
        float alertAlpha = alert.GetComponent<CanvasGroup>().alpha;

        float value = GameManagerTB.Instance.playerHomeParent.GetComponent<PlayerHomeManager>().TrackProgress(quest.Id);

        alert.GetComponent<CanvasGroup>().alpha = alertAlpha;
        alert.SetActive(alertActive);
        // An empty collection gives 0/0 = NaN there, which counts as no progress here.
        return float.IsNaN(value) ? 0f : value;
    }

    private static string Clean(string text)
    {
        return text.Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
    }
}
