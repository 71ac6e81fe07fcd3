/*
 * Slides a shelf into view when its rope is clicked: the rope moves up out of the way, and when it
 * arrives a pull sound plays, the shelf eases to local y 305 and, for a shelf whose name contains
 * "Left", the gold and day readouts fade out.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ShelfRope : MonoBehaviour, IPointerClickHandler
{
    public GameObject shelf;
    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks that arrive while the rope's own tween is still running are ignored, so one pull
        // is never started twice.
        if (!LeanTween.isTweening(gameObject))
        {

            RopeOnClick();
        }

    }

    public void RopeOnClick()
    {
        LeanTween.moveLocalY(gameObject, 1000, 0.6f).setEaseInBack().setOnComplete(() =>
        {

            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("PullRope").GetComponent<AudioSource>());
            LeanTween.moveLocalY(shelf, 305, 0.6f).setEaseOutBack();
            DisableUIElements();
        });
    }

    void DisableUIElements()
    {
        if (shelf.name.Contains("Left"))
        {
            LeanTween.alphaCanvas(GameObject.Find("GoldInfo").GetComponent<CanvasGroup>(), 0, 0.5f);
            LeanTween.alphaCanvas(GameObject.Find("DayInfo").GetComponent<CanvasGroup>(), 0, 0.5f);

        }
    }
}
