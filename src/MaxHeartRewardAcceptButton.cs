/*
 * Grants a max-heart reward chosen by the parent's name: 10 tickets for Zoey, 500 gold for Emre.
 * Each shows an indicator at the interacted NPC slot and then updates the total and its text. The
 * other listed names change no values.
 */
using UnityEngine;

public class MaxHeartRewardAcceptButton : MonoBehaviour
{
    public void OnClick()
    {
        if (transform.parent.name.Contains("Zoey"))
        {
            // The indicator is shown before the amount is added and the text refreshed.
            GameManagerTB.Instance.DisplayInPlaceTicketChangeIndicator(10,TownSquareManager.Instance.interactedNPCSlot,1.0f);
            GameManagerTB.Instance.ticketAmount += 10;
            GameManagerTB.Instance.UpdateTicketAmountText();
        }
        else if (transform.parent.name.Contains("Kyle") || transform.parent.name.Contains("Vera"))
        {
            
        }
        else if (transform.parent.name.Contains("Emre"))
        {
            GameManagerTB.Instance.DisplayInPlaceGoldChangeIndicator(500,TownSquareManager.Instance.interactedNPCSlot,1.0f,true);
            GameManagerTB.Instance.goldAmount += 500;
            GameManagerTB.Instance.UpdateGoldAmountText();
        }
        else if (transform.parent.name.Contains("Ruth")|| transform.parent.name.Contains("Juliet"))
        {
            
        }
        else if (transform.parent.name.Contains("Viktor"))
        {
            
        }
    }
}
