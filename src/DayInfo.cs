/*
 * Refreshes the day, gold, ticket and signature texts through GameManagerTB each time this object
 * is enabled.
 */
using UnityEngine;

public class DayInfo : MonoBehaviour
{
    private void OnEnable()
    {
        GameManagerTB.Instance.UpdateDayInfoText();
        GameManagerTB.Instance.UpdateGoldAmountText();
        GameManagerTB.Instance.UpdateTicketAmountText();
        GameManagerTB.Instance.UpdateSignatureAmountText();
    }
}
