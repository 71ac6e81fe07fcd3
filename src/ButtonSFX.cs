/*
 * Plays the "ButtonHovered" or "ButtonClicked" sound through the shared UIAudioManager when the
 * pointer enters or presses this UI element.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonSFX : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler
{
    public void OnPointerEnter(PointerEventData ped)
    {
        UIAudioManager.instance.Play("ButtonHovered");
    }

    public void OnPointerDown(PointerEventData ped)
    {
        UIAudioManager.instance.Play("ButtonClicked");
    }
}
