using TMPro;
using UnityEngine;

/// <summary>
/// A consumable on the packing desk (a sticker roll, the foam filling...): how many are left, shown
/// on amountText, and for the foam its colour from the chosen filling colour.
/// </summary>
public class StickersAndFillings : MonoBehaviour
{
    public int remainingAmount;
    public TMP_Text amountText;

    public SpriteRenderer colouredPart;
    public Color[] pallette;

    public void updateUI()
    {
        if (amountText != null)
        {
            amountText.text = remainingAmount.ToString();
        }
    }

    public void controlPallette()
    {
        int colorId = PackingAreaController.instance.fillingColorId;
        if (colouredPart != null && colorId >= 0 && colorId < pallette.Length)
        {
            colouredPart.color = pallette[colorId];
        }
    }
}
