/*
 * Enlarges a UI object slightly while the pointer is over it and restores its size on exit, using
 * 0.125 s LeanTween scale tweens. On entry it also fades in a child "BuildingTag" canvas group for
 * map buildings, the cork board and the scrapbook, and it plays a hover sound chosen by the
 * object's name. Both handlers return early while GameManagerTB reports a hotel demolition.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using LanleLor.TooltipDemo;

public class HoverAnimation : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// Captured in Start, so any value set in the Inspector is replaced; exit always tweens back to
    /// this value.
    /// </summary>
    public Vector3 originalScale; // Store the original scale of the object

    void Start()
    {
        originalScale = transform.localScale;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (GameManagerTB.Instance.isDemolishingHotel)
        {
            return;
        }
        
        // Islands grow by 2.5% and everything else by 5%, so an island at scale 1 tweens to 1.025
        // and any other object to 1.05.
        if (transform.name.StartsWith("Island"))
        {
            LeanTween.scale(gameObject, originalScale * 1.025f, 0.125f);
        }
        else
        {
            LeanTween.scale(gameObject, originalScale * 1.05f, 0.125f);
        }

        // The grandparent name is tested first, so every object using this component needs two
        // ancestors. The tag is faded only when the object has at least one child, and Find
        // expects that child to be called "BuildingTag".
        if (transform.parent.parent.name == "Map(Clone)" || transform.name == "CorkBoard" || transform.name == "Scrapbook")
        {
            if (transform.childCount != 0)
            {
                LeanTween.alphaCanvas(transform.Find("BuildingTag").GetComponent<CanvasGroup>(), 1, 0.125f);
            }
        }

        // Hover sounds for these named objects are skipped while an item is held.
        if ((transform.name == "Chest") && !GameManagerTB.Instance.hasItemInHand)
        {
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("ChestHover").GetComponent<AudioSource>());
        }

        if ((transform.name == "CorkBoard") && !GameManagerTB.Instance.hasItemInHand)
        {
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("BulletinBoardHover").GetComponent<AudioSource>());
        }

        if ((transform.name == "Scrapbook") && !GameManagerTB.Instance.hasItemInHand)
        {
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("ScrapbookHover").GetComponent<AudioSource>());
        }

        if ((transform.name == "Bag") && !GameManagerTB.Instance.hasItemInHand)
        {
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("RescueBagHover").GetComponent<AudioSource>());
        }

        if ((transform.name == "GoodResponse" || transform.name == "BadResponse") && !GameManagerTB.Instance.hasItemInHand)
        {
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UIBoxAppear").GetComponent<AudioSource>());
        }

        // Jewel buttons play their sound whether or not an item is held.
        if (transform.name == "RingButton" | transform.name == "NecklaceButton" | transform.name == "BraceletButton")
        {
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("HoverJewel").GetComponent<AudioSource>());
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (GameManagerTB.Instance.isDemolishingHotel)
        {
            return;
        }

        // Returns to the scale captured in Start rather than dividing the enlarged one, so
        // repeated enter and exit cycles cannot drift the size.
        LeanTween.scale(gameObject, originalScale, 0.125f);

        if (transform.parent.parent.name == "Map(Clone)" || transform.name == "CorkBoard" || transform.name == "Scrapbook")
        {
            if (transform.childCount != 0)
            {
                LeanTween.alphaCanvas(transform.Find("BuildingTag").GetComponent<CanvasGroup>(), 0, 0.125f);
            }
        }
    }
}
