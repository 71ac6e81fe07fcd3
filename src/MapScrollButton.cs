/*
 * While pressed, each frame in which ScrollMap is not already scrolling requests another step.
 * Names containing Left scroll by 128 and Right by -128. Release, pointer exit and disable all
 * clear the hold.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MapScrollButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    public bool isHeld;

    private void Update()
    {
        if (isHeld)
        {
            // Waiting for isScrolling to clear chains steps one after another instead of stacking
            // them.
            if (!ScrollMap.Instance.isScrolling)
            {
                // Left is tested first, so a name containing both words scrolls left.
                if (transform.name.Contains("Left"))
                {
                    ScrollMap.Instance.ScrollOnClick(128);
                }
                else if (transform.name.Contains("Right"))
                {
                    ScrollMap.Instance.ScrollOnClick(-128);
                }
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isHeld = true;
    }
    
    public void OnPointerUp(PointerEventData eventData)
    {
        isHeld = false;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isHeld = false;
    }

    private void OnDisable()
    {
        isHeld = false;
    }
}
