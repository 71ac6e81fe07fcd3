/*
 * Makes an on-screen button scroll the current beach again and again while it is pressed. Pointer
 * events set or clear isHeld, and each frame Update asks for another 64-unit step while the beach
 * is not already scrolling.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BeachScrollButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    public bool isHeld;
    private void Update()
    {
        if (isHeld == true && GameManagerTB.Instance.currentBeachParent.GetComponent<ScrollBeach>().isScrolling == false)
        {
            // The direction comes from the object's name: a name containing "Left" scrolls by +64,
            // one containing "Right" scrolls by -64, and a name with neither does nothing.
            if (transform.name.Contains("Left"))
            {
                GameManagerTB.Instance.currentBeachParent.GetComponent<ScrollBeach>().ScrollOnClick(64);
            }
            else if (transform.name.Contains("Right"))
            {
                GameManagerTB.Instance.currentBeachParent.GetComponent<ScrollBeach>().ScrollOnClick(-64);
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
    /// <summary>
    /// Clearing the flag on disable stops a re-enabled button from resuming a press whose release
    /// was never received.
    /// </summary>
    private void OnDisable()
    {
        isHeld = false;
    }

}
