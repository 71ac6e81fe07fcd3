/*
 * Drains a patience bar over patience seconds and fades the customer away when it empties.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class HomelessGuyPatience : MonoBehaviour
{
    public GameObject customer;
    public float patience = 5f;
    public float patienceTimer = 0f;
    public SkeletonGraphic skeletonGraphic;

    void Update()
    {
        // Time passes only while no tutorial message is present and the customer isn't playing its
        // happy or sad reaction.
        if (GameObject.Find("TutorialMessage(Clone)") == null && !skeletonGraphic.AnimationState.GetCurrent(0).Animation.Name.Contains("happy") && !skeletonGraphic.AnimationState.GetCurrent(0).Animation.Name.Contains("sad"))
        {
            patienceTimer += Time.deltaTime;

            // With patience 5 and 2 s elapsed, fill is 0.6.
            GetComponent<Image>().fillAmount = 1 - Mathf.Clamp01(patienceTimer / patience);

            CheckIfOutOfPatience();
        }
    }

    public void CheckIfOutOfPatience()
    {
        if (GetComponent<Image>().fillAmount == 0)
        {
            customer.GetComponent<FadeAndDestroyObject>().FadeAndDestroy();
        }
    }
}
