/*
 * Drains a patience gauge drawn as this object's Image fill. When the gauge empties, the customer
 * takes a random item off the counter before fading away. Each frame with no tutorial message
 * present and no "happy" animation playing, the timer grows and CheckIfOutOfPatience runs. That
 * check acts at most once, guarded by didTriggerOutOfPatience. A theft removes the item from
 * StoreManager's counter list and the same index from the game manager's ID and price lists, which
 * match it entry for entry.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;


public class RaccoonsPatience : MonoBehaviour
{
    public GameObject customer; //Set this to the entire customer GO in the inspector since it refers to the FadeAndDestroyObject() function in a seperate script
    public float patience = 5f;
    public float patienceTimer = 0;
    private bool didTriggerOutOfPatience = false;
    
    public SkeletonGraphic skeletonGraphic;

    void Update()
    {
        // Pause patience drain during tutorial messages.
        if (GameObject.Find("TutorialMessage(Clone)") == null)
        {
            // Once the theft sets the "happy" animation, the drain stops. With patience 5 and the
            // timer at 2.5, the fill is 1 - 0.5 = 0.5.
            if(!skeletonGraphic.AnimationState.GetCurrent(0).Animation.Name.Contains("happy")){
        patienceTimer += Time.deltaTime;
        GetComponent<Image>().fillAmount = 1f - Mathf.Clamp01(patienceTimer / patience);
        CheckIfOutOfPatience();
            }

        }
    }


    public void CheckIfOutOfPatience()
    {
        if (didTriggerOutOfPatience)
        {
            return;
        }

        // The clamp makes the fill exactly zero only once the timer has reached patience.
        if (GetComponent<Image>().fillAmount == 0.0f)
        {
            didTriggerOutOfPatience = true;

            List<GameObject> itemsOnCounter = StoreManager.Instance != null
                ? StoreManager.Instance.itemsOnTheCounter
                : null;

            if (itemsOnCounter == null || itemsOnCounter.Count == 0)
            {
                customer.GetComponent<FadeAndDestroyObject>().FadeAndDestroy();
                return;
            }

            // Null entries are skipped when choosing. If none remain, the customer leaves without
            // taking anything.
            List<GameObject> validItems = itemsOnCounter.Where(go => go != null).ToList();
            if (validItems.Count == 0)
            {
                customer.GetComponent<FadeAndDestroyObject>().FadeAndDestroy();
                return;
            }

            GameObject stolenItem = validItems[Random.Range(0, validItems.Count)];
            // The index is looked up in the unfiltered list, nulls included, so it is the same
            // position used for the ID and price lists. The count checks skip any list too short
            // to hold that position.
            int stolenItemIndex = itemsOnCounter.IndexOf(stolenItem);

            if (stolenItemIndex >= 0)
            {
                itemsOnCounter.RemoveAt(stolenItemIndex);

                if (stolenItemIndex < GameManagerTB.Instance.itemsOnTheCounterIDs.Count)
                {
                    GameManagerTB.Instance.itemsOnTheCounterIDs.RemoveAt(stolenItemIndex);
                }

                if (stolenItemIndex < GameManagerTB.Instance.itemsOnTheCounterPrices.Count)
                {
                    GameManagerTB.Instance.itemsOnTheCounterPrices.RemoveAt(stolenItemIndex);
                }
            }

            // The item fades out over 0.25 seconds and is then destroyed. The customer itself
            // starts fading 1.1 seconds later.
            LeanTween.alphaCanvas(stolenItem.GetComponent<CanvasGroup>(), 0f, 0.25f).setOnComplete(() =>
            {
                Destroy(stolenItem);
            });
            skeletonGraphic.AnimationState.SetAnimation(0, "happy", false);

            LeanTween.delayedCall(1.1f, () =>
            {
                customer.GetComponent<FadeAndDestroyObject>().FadeAndDestroy();
            });
        }
    }

}
