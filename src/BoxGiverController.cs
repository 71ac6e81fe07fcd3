using TMPro;
using UnityEngine;

/// <summary>
/// One box stack on the packing desk: how many boxes of its size are left, shown on amountText.
/// </summary>
public class BoxGiverController : MonoBehaviour
{
    public int remainingAmount;
    public TMP_Text amountText;

    public void updateUI()
    {
        if (amountText != null)
        {
            amountText.text = remainingAmount.ToString();
        }
    }
}
