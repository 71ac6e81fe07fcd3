using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SiblingIndexModifier : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public void OnPointerEnter(PointerEventData eventData)
    {
        // On hover, moves one step later in sibling order to draw over the next card. Exit moves
        // back one, which assumes the order hasn't changed meanwhile.
        transform.SetSiblingIndex(transform.GetSiblingIndex() + 1);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        transform.SetSiblingIndex(transform.GetSiblingIndex() - 1);
    }
} 
