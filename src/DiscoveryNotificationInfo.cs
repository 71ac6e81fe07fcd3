/*
 * A toast for a newly found beach item. Start fills the localized item and collection names and
 * the image, slides the panel to notificationSpotInside over 0.4 s, waits 2 s, then slides it out
 * and destroys it. A click starts the slide-out early, and isDestroying makes sure only the first
 * of click or timer runs it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DiscoveryNotificationInfo : MonoBehaviour, IPointerClickHandler
{
    public BeachItem item;
    public TMP_Text itemNameText;
    public string localizedItemName;
    public TMP_Text collectionNameText;
    public string localizedCollectionName;

    public Image itemImage;

    private bool isDestroying = false;

    private void Start()
    {
        FillNotificationInfo();
    }

    public void FillNotificationInfo()
    {
        // The name is read from the "Name" field for the current language suffix and gets the same
        // punctuation clean-up as the other views.
        localizedItemName = ((string)item.GetType().GetField("Name" + LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(item)).Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
        // The collection is looked up twice by the item's CollectionId: once for its type and once
        // to read the field.
        localizedCollectionName = ((string)GameManagerTB.Instance.collections.GetCollectionById(item.CollectionId).GetType().GetField("Name" + LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(GameManagerTB.Instance.collections.GetCollectionById(item.CollectionId))).Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");

        itemNameText.text = localizedItemName;
        collectionNameText.text = localizedCollectionName;
        itemImage.sprite = item.Image;
        itemImage.preserveAspect = true;

        SlideIn();
    }

    public void SlideIn()
    {
        LeanTween.move(this.gameObject, GameManagerTB.Instance.notificationSpotInside, 0.4f).setOnComplete(() =>
        {
            LeanTween.delayedCall(2f, () =>
            {
                SlideOutAndDestroy();
            });
        });
    }

    public void SlideOutAndDestroy()
    {
        // Once the object is destroyed, Unity's null check returns true, so a late timer callback
        // stops here.
        if (isDestroying || this.gameObject == null || !this.gameObject.activeSelf) return;

        isDestroying = true;
        LeanTween.move(this.gameObject, GameManagerTB.Instance.notificationSpotOutside, 0.4f).setOnComplete(() =>
        {
            if (this.gameObject != null)
            {
                Destroy(this.gameObject);
            }
        });
    }



    public void OnPointerClick(PointerEventData eventData)
    {
        SlideOutAndDestroy();
    }
}
