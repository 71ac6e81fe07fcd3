/*
 * Handles clicks on a Spine raccoon that leaves after being smacked three times. Each accepted
 * click plays a random smack sound and the non-looping smack animation, then queues a looping
 * idle. A visible click hint is faded out and destroyed on the first click.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ThiefRaccoons : MonoBehaviour, IPointerClickHandler
{
    public int counter = 0;
    public Spine.Unity.SkeletonGraphic skeletonGraphic;
    public GameObject clickInstruction;

    public void OnPointerClick(PointerEventData eventData)
    {
        // deal with click instruction
        if (clickInstruction != null && clickInstruction.GetComponent<CanvasGroup>().alpha == 1)
        {
            LeanTween.alphaCanvas(clickInstruction.GetComponent<CanvasGroup>(), 0f, 0.5f).setOnComplete(() =>
            {
                Destroy(clickInstruction);
            });
        }

        // A click is ignored while track 0's current animation name contains "smack" or "happy",
        // so each smack must finish before the next one counts. Track 0 must be playing something.
        if (counter <= 3 && !skeletonGraphic.AnimationState.GetCurrent(0).Animation.Name.Contains("smack") && !skeletonGraphic.AnimationState.GetCurrent(0).Animation.Name.Contains("happy"))
        {
            GameManagerTB.Instance.smacksounds[Random.Range(0, GameManagerTB.Instance.smacksounds.Count)].Play();
            counter++;
            skeletonGraphic.AnimationState.SetAnimation(0, "smack", false);
            skeletonGraphic.AnimationState.AddAnimation(0, "idle", true, 0f);
        }
        // The third counted smack starts the fade 0.25 s later, once: the count then passes 3.
        if (counter == 3)
        {
            counter++;
            LeanTween.delayedCall(0.25f, () =>
            {
                GetComponent<FadeAndDestroyObject>().FadeAndDestroy();
            });
        }
    }
}
