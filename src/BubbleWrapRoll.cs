using TMPro;
using UnityEngine;

/// <summary>
/// The bubble wrap roll: how many wraps are left, shown on amountText.
/// </summary>
public class BubbleWrapRoll : MonoBehaviour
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
