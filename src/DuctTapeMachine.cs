using TMPro;
using UnityEngine;

/// <summary>
/// The duct tape machine (and the tape roll count it uses). While it is held the tape points on the
/// boxes (tag "TapePoint") show.
/// </summary>
public class DuctTapeMachine : MonoBehaviour
{
    public int remainingAmount;
    public TMP_Text amountText;

    public SpriteRenderer tapeRenderer;
    public Color[] pallette;

    public bool pointsEnabled;

    public void updateUI()
    {
        if (amountText != null)
        {
            amountText.text = remainingAmount.ToString();
        }
    }

    public void controlPallette()
    {
        int colorId = PackingAreaController.instance.tapeColorId;
        if (tapeRenderer != null && colorId >= 0 && colorId < pallette.Length)
        {
            tapeRenderer.color = pallette[colorId];
        }
    }

    public void enablePoints()
    {
        SetPoints(true);
    }

    public void disablePoints()
    {
        SetPoints(false);
    }

    private void SetPoints(bool enabled)
    {
        if (pointsEnabled == enabled)
        {
            return;
        }
        pointsEnabled = enabled;
        foreach (GameObject point in GameObject.FindGameObjectsWithTag("TapePoint"))
        {
            SpriteRenderer pointRenderer = point.GetComponent<SpriteRenderer>();
            if (pointRenderer != null)
            {
                pointRenderer.enabled = enabled;
            }
        }
    }
}
