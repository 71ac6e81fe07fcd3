/*
 * Plays a one-shot Spine animation on the first child when the sign is clicked, choosing the clip
 * by the object's name.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Spine.Unity;

public class WelcomeSign : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData) 
    {
        SkeletonGraphic animation = transform.GetChild(0).GetComponent<SkeletonGraphic>();
        // Unfreezing lets the skeleton advance; names other than 1103 and 1104 only unfreeze.
        animation.freeze = false;
        if (transform.name == "1103")
        {
            animation.AnimationState.SetAnimation(0, "animation2", false);
        }
        else if (transform.name == "1104")
        {
            animation.AnimationState.SetAnimation(0, "animation", false);
        }
    }
}
