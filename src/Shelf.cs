/*
 * Clicking moves the shelf up to local y 1000 and then reveals interface elements. A click is
 * ignored while the shelf is still tweening. Otherwise the shelf rises on an ease-in-back curve,
 * and on arrival the rope sound plays, the rope drops to local y 505 and the HUD fades in. A shelf
 * whose name contains "Left" reveals the gold and day info. Any other shelf reveals the map
 * button, unless the tutorial is running and nothing has yet been put in the transfer box.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Shelf : MonoBehaviour, IPointerClickHandler
{
    public GameObject rope;
    public GameObject shelf;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!LeanTween.isTweening(shelf.gameObject))
        {
            RopeOnClick();
        }
    }

    public void RopeOnClick()
    {
        LeanTween.moveLocalY(shelf, 1000f, 0.6f).setEaseInBack().setOnComplete(() =>
        {
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("PullRope").GetComponent<AudioSource>());

            LeanTween.moveLocalY(rope, 505, 0.6f).setEaseOutBack();

            EnableUIElements();
        });
    }

    private void EnableUIElements()
    {
        if (shelf.name.Contains("Left"))
        {
            LeanTween.alphaCanvas(GameObject.Find("GoldInfo").GetComponent<CanvasGroup>(), 1f, 0.5f);
            LeanTween.alphaCanvas(GameObject.Find("DayInfo").GetComponent<CanvasGroup>(), 1f, 0.5f);
        }
        else
        {
            if (GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().enabled
                && GameManagerTB.Instance.numOfItemsPutInTransferBox == 0)
            {
                return;
            }

            // The button's click handling, raycast and tooltip are switched on only after its fade
            // completes.
            LeanTween.alphaCanvas(GameObject.Find("MapButton").GetComponent<CanvasGroup>(), 1f, 0.5f).setOnComplete(() =>
            {
                GameObject.Find("MapButton").GetComponent<Button>().enabled = true;
                GameObject.Find("MapButton").GetComponent<Image>().raycastTarget = true;
                GameObject.Find("MapButton").GetComponent<LanleLor.TooltipDemo.ReactToPointer>().enabled = true;
            });
        }
    }
}
