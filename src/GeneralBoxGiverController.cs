using UnityEngine;

/// <summary>
/// The box shelf: one stack per box size, filled from the saved box stock
/// (PackingAreaController.boxAmounts, same order).
/// </summary>
public class GeneralBoxGiverController : MonoBehaviour
{
    public BoxGiverController[] allBoxes;

    public void updateBoxes()
    {
        int[] boxAmounts = PackingAreaController.instance.boxAmounts;
        for (int i = 0; i < allBoxes.Length && i < boxAmounts.Length; i++)
        {
            allBoxes[i].remainingAmount = boxAmounts[i];
            allBoxes[i].updateUI();
        }
    }
}
