using UnityEngine;
using TMPro;
using Spine.Unity;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// A beggar asking for 1 to 5 gold. Donating or rejecting sets isDonated, so only the first of the
/// two ever takes effect, and the object fades out 1.9 s later.
/// </summary>
public class HomelessGuy : MonoBehaviour
{
    /// <summary>
    /// The shown text is the only record of the price. Donate parses it again, so it must stay a
    /// plain integer.
    /// </summary>
    public TMP_Text priceText;
    public bool isDonated = false;
    public Button donateButton;
    public SkeletonGraphic skeletonGraphic;

    // Start is called before the first frame update
    void Start()
    {
        // Get a random gold price.
        priceText.text = Random.Range(1, 6).ToString();

        // Enable or disable the donate button depending on if the player has enough money to meet the requested need.
        if (GameManagerTB.Instance.goldAmount >= int.Parse(priceText.text))
            donateButton.interactable = true;
        else
            donateButton.interactable = false;
    }

    public void Donate()
    {
        // Gold is checked again here because the button state was only set in Start.
        if (!isDonated)
            if (GameManagerTB.Instance.goldAmount >= int.Parse(priceText.text))
            {
                // Acknowledge that donation has been made.
                isDonated = true;

                GameManagerTB.Instance.totalNumOfDonationsMadeHomelessGuy += 1;
                // Exact equality means the achievement fires once, on the tenth donation, and
                // never on later ones.
                if (GameManagerTB.Instance.totalNumOfDonationsMadeHomelessGuy == 10)
                    SteamAchievementManager.Instance.Achieve("ach55");

                // Deduct gold.
                GameManagerTB.Instance.goldAmount -= int.Parse(priceText.text);
                // Refresh after the deduction so the shown total matches goldAmount.
                GameManagerTB.Instance.UpdateGoldAmountText();

                skeletonGraphic.AnimationState.SetAnimation(0, "happy", false);

                // Remove customer object from the scene after all animations are complete.
                LeanTween.delayedCall(1.9f, () =>
                {
                    GetComponent<FadeAndDestroyObject>().FadeAndDestroy();
                });
            }
    }
    /// <summary>
    /// Rejecting also sets isDonated, so a later Donate call does nothing.
    /// </summary>
    public void Reject()
    {
        if (!isDonated)
        {
            isDonated = true;

            skeletonGraphic.AnimationState.SetAnimation(0, "sad", false);

            // Remove customer object from the scene after all animations are complete.
            LeanTween.delayedCall(1.9f, () =>
            {
                GetComponent<FadeAndDestroyObject>().FadeAndDestroy();
            });
        }
    }
}
