/*
 * Forwards a click on this point to SewingMinigameManager, which decides whether it hit the
 * highlighted point.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SewingSpot : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        SewingMinigameManager.Instance.OnPointInteracted(gameObject);
    }
}
