/*
 * Trades 100 gold for one ticket and refreshes both displays. With less than 100 gold, nothing
 * happens.
 */
using UnityEngine;

public class TicketVendor : MonoBehaviour
{
    public void SellTicket()
    {
        if (GameManagerTB.Instance.goldAmount >= 100)
        {
            GameManagerTB.Instance.goldAmount -= 100;
            GameManagerTB.Instance.UpdateGoldAmountText();
            GameManagerTB.Instance.ticketAmount += 1;
            GameManagerTB.Instance.UpdateTicketAmountText();
        }
    }
}
