/*
 * Sends a click on this object to the office controller along with its interactableId, and shows
 * its bubble while the pointer hovers over it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class OfficeInteractibleObjects : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public OfficeAreaController office;
    public GameObject bubble;

    public int interactableId;

    public void OnPointerClick(PointerEventData eventData)
    {
        office.interactableObjClicked(interactableId);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {

        bubble.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {

        bubble.SetActive(false);
    }
}
