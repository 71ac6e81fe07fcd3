/*
 * Grants a one-time gold reward when a bubble is clicked: pop sound, click animation, 2–10 gold
 * added, then destruction after 0.9 s.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Spine.Unity;
using System;
using LanleLor.TooltipDemo;
using Spine;

public class Bubble : MonoBehaviour, IPointerClickHandler
{
    public bool didGrantReward;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (didGrantReward)
        {
            return;
        }
        GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("BubblePop").GetComponent<AudioSource>());
        // Setting the flag before the delay keeps clicks during the pop animation from paying
        // again.
        didGrantReward = true;
        // Cancelling the tweens stops the bubble's bobbing and drifting while it pops.
        LeanTween.cancel(gameObject);
        transform.GetChild(0).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "click", false);
        int reward = UnityEngine.Random.Range(2, 11);
        GameManagerTB.Instance.DisplayInPlaceGoldChangeIndicator(reward, this.transform, 1f, true);
        GameManagerTB.Instance.goldAmount += reward;
        GameManagerTB.Instance.UpdateGoldAmountText();
        LeanTween.delayedCall(0.9f, () =>
        {
            Destroy(gameObject);
        });
    }
}
