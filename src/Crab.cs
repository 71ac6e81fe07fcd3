/*
 * Pays the player once for catching the crab. A click counts only while the Spine animation on
 * track 0 is "dancing" or "walk", and it then sets isClicked so later clicks do nothing. A catch
 * sets the caught flag, triggers an achievement and adds gold with an in-place indicator.
 */
using UnityEngine;
using UnityEngine.EventSystems;



public class Crab : MonoBehaviour, IPointerClickHandler
{
    public bool isClicked;
    public int goldAmount;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (isClicked == false) {
            if (transform.GetChild(0).GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.GetCurrent(0).Animation.Name == "dancing" || transform.GetChild(0).GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.GetCurrent(0).Animation.Name == "walk") {
                isClicked = true;
                GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("CatchCrab").GetComponent<AudioSource>());
                GameManagerTB.Instance.didCatchDancingCrab = true;
                SteamAchievementManager.Instance.Achieve("ach47");
                // Owning DIY upgrade 1118 raises the reward from 25 to 50 gold.
                if (GameManagerTB.Instance.ownedDIYUpgrades.Contains(1118)) {
                    goldAmount = 50;
                }
                else {
                    goldAmount = 25;
                }
                GameManagerTB.Instance.DisplayInPlaceGoldChangeIndicator(goldAmount, transform, 1.0f, true);
                GameManagerTB.Instance.goldAmount += goldAmount;
                GameManagerTB.Instance.UpdateGoldAmountText();
            }
        }
    }
}
