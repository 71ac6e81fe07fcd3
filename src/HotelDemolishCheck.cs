using UnityEngine;

/// <summary>
/// Shows the hotel or the cleaned map. The parent must hold MapBackground/CleanMapBackground and
/// SandCastleParent, each with a CanvasGroup.
/// </summary>
public class HotelDemolishCheck : MonoBehaviour
{
    /// <summary>
    /// The background and castle are toggled by alpha, so they stay active either way. Deactivating
    /// here stops the hotel object until something re-enables it.
    /// </summary>
    private void OnEnable()
    {
        // Disable or enable scene objects appropriately
        if (GameManagerTB.Instance.didDemolishHotel)
        {
            // Disable it
            gameObject.SetActive(false);
            // Enable clean map
            transform.parent.Find("MapBackground").Find("CleanMapBackground").GetComponent<CanvasGroup>().alpha = 1;
            // Enable the sand castle
            transform.parent.Find("SandCastleParent").GetComponent<CanvasGroup>().alpha = 1;
        }
        else
        {
            // Enable it
            gameObject.SetActive(true);
            // Disable clean map
            transform.parent.Find("MapBackground").Find("CleanMapBackground").GetComponent<CanvasGroup>().alpha = 0;
            // Disable the sand castle
            transform.parent.Find("SandCastleParent").GetComponent<CanvasGroup>().alpha = 0;
        }
    }
}
