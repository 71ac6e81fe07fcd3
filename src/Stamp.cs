using TMPro;
using UnityEngine;

/// <summary>
/// An address sticker printed by the barcode reader. It uses one sticker from the address roll;
/// with the roll empty nothing is printed.
/// </summary>
public class Stamp : MonoBehaviour
{
    public TMP_Text addressText;

    public void setFromBarcodeReader(StickersAndFillings addressBox, int newOrderId)
    {
        if (addressBox != null)
        {
            if (addressBox.remainingAmount <= 0)
            {
                Destroy(gameObject);
                return;
            }
            addressBox.remainingAmount--;
            addressBox.updateUI();
        }

        if (addressText != null)
        {
            addressText.text = "#" + newOrderId.ToString();
        }
    }
}
