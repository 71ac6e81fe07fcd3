/*
 * Runs a patience bar as an Image fill. The timer advances only while no tutorial message is open
 * and the customer's track-0 animation isn't a sad one, and when the fill reaches zero the
 * customer fades out. Start sets the guitar guy presence flag if the fourth ancestor's name starts
 * with AnnoyingGuitarGuy.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnnoyingGuitarGuyPatience : MonoBehaviour
{
    public GameObject customer;
    public float patience = 5f; // The total time in seconds the customer will wait.
    public float patienceTimer;

    public Spine.Unity.SkeletonGraphic skeletonGraphic;

    private void Start()
    {
        if (transform.parent.parent.parent.parent.name.StartsWith("AnnoyingGuitarGuy"))
        {
            GameManagerTB.Instance.isAnnoyingGuitarGuyPresent = true;
        }
    }

    private void Update()
    {
        if (GameObject.Find("TutorialMessage(Clone)") == null)
        {
            if (skeletonGraphic.AnimationState.GetCurrent(0).Animation.Name.Contains("sad") == false)
            {
                patienceTimer += Time.deltaTime;
                // With patience 5 and 2.5 s elapsed the fill is 0.5; clamping makes it exactly 0
                // from 5 s on, which the equality check in CheckIfOutOfPatience needs.
                GetComponent<Image>().fillAmount = 1f - Mathf.Clamp01(patienceTimer / patience);

                CheckIfOutOfPatience();
            }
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
