/*
 * Counts down one customer's patience. Start halves patience for Lawyer sprites and doubles it on
 * the Patience ice cream day. Update moves patienceTimer toward patience only while the customer
 * is neither haggling nor buying and no tutorial message exists, and it drains the Image fill as
 * it goes. CheckIfOutOfPatience, also called by Customer.BidButton after a rejection, releases the
 * item and sprite and fades the customer out once the fill is empty.
 */
using TMPro;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.UI;

public class CustomerPatience : MonoBehaviour
{
    public GameObject customer;
    public float patienceTimer;
    public float patience = 5f;
    private void Start()
    {
        if (customer.GetComponent<Image>().sprite.name.StartsWith("Lawyer"))
        {
            patience /= 2f;
        }

        if (StoreManager.Instance.icecreamEffectOfTheDay == "Patience")
        {
            patience *= 2f;
        }
    }

    private void Update()
    {
        // The timer stops advancing once it reaches patience.
        if (patienceTimer < patience && !customer.GetComponent<Customer>().isThinking && !customer.GetComponent<Customer>().isBuying
            && GameObject.Find("TutorialMessage(Clone)") == null)
        {
            if (GameManagerTB.Instance.isAnnoyingGuitarGuyPresent)
            {
                // The guitar guy makes the countdown 1.5 times faster, so a patience of 5 lasts
                // about 3.3 seconds.
                patienceTimer += Time.deltaTime * 1.5f;
            }
            else
            {
                patienceTimer += Time.deltaTime;
            }

            GetComponent<Image>().fillAmount = (1 - Mathf.Clamp01(patienceTimer / patience));

            CheckIfOutOfPatience();
        }
    }

    public void CheckIfOutOfPatience()
    {
        // The fill is exactly 0 only when the ratio clamps to 1, that is, when the timer has
        // reached patience.
        if (GetComponent<Image>().fillAmount == 0)
        {
            var customerComponent = customer != null ? customer.GetComponent<Customer>() : null;
            if (customerComponent != null && customerComponent.itemToBuy != null)
            {
                BeachItemInfo beachItemInfo = customerComponent.itemToBuy.GetComponent<BeachItemInfo>();
                if (beachItemInfo != null) beachItemInfo.isAsked = false;
            }

            if (customer != null)
            {
                var customerImage = customer.GetComponent<Image>();
                if (customerImage != null)
                {
                    GameManagerTB.Instance.currentCustomerSprites.Remove(customerImage.sprite);
                }

                customer.GetComponent<FadeAndDestroyObject>().FadeAndDestroy();
            }
        }
    }
}
