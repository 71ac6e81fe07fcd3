using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drains a fill image over patience seconds. The customer leaves when the fill reaches zero.
/// </summary>
public class IceCreamGuyPatience : MonoBehaviour
{
    public GameObject customer;
    /// <summary>
    /// In seconds. With 5, the fill is 0.6 after 2 s and 0 after 5 s.
    /// </summary>
    public float patience = 5f;
    public float patienceTimer = 0;
    public Spine.Unity.SkeletonGraphic skeletonGraphic;

    void Update()
    {
        // The timer pauses while a tutorial message is shown or while the customer plays "happy".
        if (GameObject.Find("TutorialMessage(Clone)") == null && (skeletonGraphic.AnimationState.GetCurrent(0).Animation.Name.Contains("happy") == false))
        {
            // Increment the timer by the time passed since the last frame
            patienceTimer += Time.deltaTime;

            // Update the fill amount of the Image component based on the timer and patience
            GetComponent<Image>().fillAmount = 1f - Mathf.Clamp01(patienceTimer / patience);

            // Check if the fill amount is zero | Customer left
            CheckIfOutOfPatience();
        }
    }

    public void CheckIfOutOfPatience()
    {
        // Check if the fill amount is zero | Customer left
        if (GetComponent<Image>().fillAmount == 0f)
        {
            customer.GetComponent<FadeAndDestroyObject>().FadeAndDestroy();
        }
    }
}
