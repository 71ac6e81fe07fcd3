using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The workshop chest. A click opens it and raises the treasure bag with the day's finds; another
/// click closes it again. Taking the last item out of the open bag closes it too (BeachItemInfo).
/// The chest's Spine skeleton sits on child 0.
/// </summary>
public class Chest : MonoBehaviour, IPointerClickHandler
{
    public bool isTreasureBagOpen;

    /// <summary>
    /// Local y of the treasure bag when raised; RestorationToolUnlockText hides its tooltip there.
    /// </summary>
    public float openBagLocalY = -330f;
    public float closedBagLocalY = -800f;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (GameManagerTB.Instance.hasItemInHand || GameManagerTB.Instance.isMinigameInProgress)
        {
            return;
        }

        GameObject treasureBag = GameObject.Find("TreasureBag");
        if (treasureBag == null || LeanTween.isTweening(treasureBag))
        {
            return;
        }

        SkeletonGraphic chestSkeleton = transform.GetChild(0).GetComponent<SkeletonGraphic>();
        if (!isTreasureBagOpen)
        {
            LeanTween.moveLocalY(treasureBag, openBagLocalY, 0.5f).setEaseOutBack();
            chestSkeleton.AnimationState.SetAnimation(0, "close-to-open", false);
            chestSkeleton.AnimationState.AddAnimation(0, "open-loop", true, 0f);
            isTreasureBagOpen = true;
        }
        else
        {
            LeanTween.moveLocalY(treasureBag, closedBagLocalY, 0.5f).setEaseInBack();
            chestSkeleton.AnimationState.SetAnimation(0, "open-to-close", false);
            chestSkeleton.AnimationState.AddAnimation(0, "close-loop", true, 0f);
            isTreasureBagOpen = false;
        }
    }
}
