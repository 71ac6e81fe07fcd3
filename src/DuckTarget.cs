using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// One duck of the shooting gallery. ShootADuckManager raises and lowers it (rotation x 0 is up, 80
/// is down) and sets the flags when a tween ends; a click on a raised duck shoots it: it pays
/// rewardValue gold and folds down.
/// </summary>
public class DuckTarget : MonoBehaviour, IPointerClickHandler
{
    public bool isUp;
    public bool canBeShot;
    public bool alreadyShot;

    public int rewardValue = 10;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!isUp || !canBeShot || alreadyShot || LeanTween.isTweening(gameObject))
        {
            return;
        }

        canBeShot = false;
        alreadyShot = true;

        GameManagerTB.Instance.DisplayInPlaceGoldChangeIndicator(rewardValue, transform, 1f, true);
        GameManagerTB.Instance.goldAmount += rewardValue;
        GameManagerTB.Instance.UpdateGoldAmountText();

        LeanTween.rotateX(gameObject, 80, 0.25f).setOnComplete(() =>
        {
            isUp = false;
        });
    }
}
