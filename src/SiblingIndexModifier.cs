using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SiblingIndexModifier : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private int siblingIndex;

    public void OnPointerEnter(PointerEventData eventData)
    {
        // On hover, moves one step later in sibling order to draw over the next card. Exit puts
        // it back where it was.
        siblingIndex = transform.GetSiblingIndex();
        transform.SetSiblingIndex(siblingIndex + 1);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        transform.SetSiblingIndex(siblingIndex);
    }
} 
