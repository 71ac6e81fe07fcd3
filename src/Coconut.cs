using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One coconut of the coconut game. The manager resets it and hides a reward in it at the start of
/// a round; a click during the round cracks it open, shows the reward and reports it to the manager.
/// The coconut's Spine skeleton sits on child 0.
/// </summary>
public class Coconut : MonoBehaviour, IPointerClickHandler
{
    public Sprite coconutClosedSprite;
    public Sprite coconutOpenSprite;
    public Image rewardImage;
    public bool isRevealed;
    public CoconutMinigameManager.RewardType reward;

    public float rewardRiseY = 60f;

    private CoconutMinigameManager manager;

    public void AssignReward(CoconutMinigameManager.RewardType newReward, CoconutMinigameManager minigameManager)
    {
        reward = newReward;
        manager = minigameManager;
        rewardImage.sprite = newReward.icon;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (manager == null || !manager.canPlay || manager.gameEnded || isRevealed || reward == null)
        {
            return;
        }

        isRevealed = true;
        transform.GetChild(0).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "open", false);
        if (coconutOpenSprite != null)
        {
            GetComponent<Image>().sprite = coconutOpenSprite;
            GetComponent<RectTransform>().sizeDelta = new Vector2(coconutOpenSprite.rect.width, coconutOpenSprite.rect.height);
        }

        LeanTween.alphaCanvas(rewardImage.GetComponent<CanvasGroup>(), 1f, 0.25f);
        LeanTween.moveLocalY(rewardImage.gameObject, rewardRiseY, 0.25f).setEaseOutBack();

        manager.OnCoconutRevealed(reward.name);
    }
}
