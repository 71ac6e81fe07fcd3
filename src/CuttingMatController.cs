using UnityEngine;

/// <summary>
/// The cutting mat; its colour follows the chosen mat colour.
/// </summary>
public class CuttingMatController : MonoBehaviour
{
    public SpriteRenderer matRenderer;
    public Color[] pallette;

    public void controlPallette()
    {
        int colorId = PackingAreaController.instance.matColorId;
        if (matRenderer != null && colorId >= 0 && colorId < pallette.Length)
        {
            matRenderer.color = pallette[colorId];
        }
    }
}
