/*
 * Handles a click on one ice cream choice. It records the day's effect from the choice's name
 * prefix, locks every choice under icecreamParent, plays the eating animation and the customer's
 * happy reaction, and then fades the customer out 2 s later.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class IceCream : MonoBehaviour, IPointerClickHandler
{
    public Transform icecreamParent;
    public GameObject customer;
    public Spine.Unity.SkeletonGraphic skeleton;
    
    public void OnPointerClick(PointerEventData eventData)
    {
        // Prefixes are tested in this order; a name matching none of them leaves
        // icecreamEffectOfTheDay unchanged.
        if(transform.name.StartsWith("Patience"))
        {
            StoreManager.Instance.icecreamEffectOfTheDay = "Patience";
        }
        else if(transform.name.StartsWith("BargainChance"))
        {
            StoreManager.Instance.icecreamEffectOfTheDay = "BargainChance";
        }
        else if(transform.name.StartsWith("BargainPrice"))
        {
            StoreManager.Instance.icecreamEffectOfTheDay = "BargainPrice";
        }

        // Turning raycasts off on every choice, this one included, means only one ice cream can be
        // picked.
        foreach (Transform crateImage in icecreamParent)
        {
            crateImage.GetComponent<Image>().raycastTarget = false;
        }

        // The skeleton is unfrozen first so the eat animation actually advances.
        transform.GetChild(0).GetComponent<Spine.Unity.SkeletonGraphic>().freeze = false;
        transform.GetChild(0).GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "iceream-eat", false);

        GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("Munch1").GetComponent<AudioSource>());
        // Happy plays once, then idle is queued on track 0 to loop with no delay.
        skeleton.AnimationState.SetAnimation(0, "happy", false);
        skeleton.AnimationState.AddAnimation(0, "idle", true, 0);

        LeanTween.delayedCall(2, () =>
        {
            customer.GetComponent<FadeAndDestroyObject>().FadeAndDestroy();
        });
    }
}
