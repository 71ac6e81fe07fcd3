/*
 * Represents one collection in the log list. Start finds the CollectionLog on the object named
 * "CollectionLogPanel" and copies the collection's fields, reading the localized name and
 * description by reflection from language-suffixed fields. A click shows this collection in the
 * shared details area and rebuilds its item grid. Each item cell gets its BeachItem before its own
 * Start fills it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq;

public class CollectionLogListElementInfo : MonoBehaviour , IPointerClickHandler
{
    public Collection collection;
    public int id;
    public string type;
    public int tier;
    public string collectionName;
    public Image collectionImage;
    public string description;
    public string localizedCollectionName;
    public string localizedDescription;
    /// <summary>
    /// Found by name in Start; OnPointerClick reads every details widget through it.
    /// </summary>
    public CollectionLog collectionLog;

    // Start is called before the first frame update
    void Start()
    {
        collectionLog = GameObject.Find("CollectionLogPanel").GetComponent<CollectionLog>();
        FillCollectionLogInfo();
    }

    public void FillCollectionLogInfo()
    {
        id = collection.Id;

        tier = collection.Tier;
        collectionName = collection.Name;
        collectionImage.sprite = collection.Image;
        description = collection.Description;
        // The field name is "Name" plus the suffix for the current language index; the Replace
        // chain turns "/z" into a comma and swaps full-width punctuation for ASCII.
        localizedCollectionName = ((string)collection.GetType().GetField("Name" + LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(collection)).Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
        localizedDescription = ((string)collection.GetType().GetField("Description" + LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(collection)).Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
        GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = localizedCollectionName;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!collectionLog.collectionDetails.activeInHierarchy) {
            collectionLog.collectionDetails.SetActive(true);
        }
        // The arrows are refreshed on every click, including the automatic first click from
        // CollectionLog.
        GameObject.Find("Arrows").GetComponent<HorizontalScrollController>().UpdateArrows();
        GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("TurnPage").GetComponent<AudioSource>());
        collectionLog.collectionDetailsCollectionNameText.text = localizedCollectionName;
        collectionLog.collectionDetailsCollectionImage.sprite = collectionImage.sprite;       
        collectionLog.collectionDetailsCollectionDescriptionText.text = localizedDescription;
        //Remove existing items
        foreach (Transform child in collectionLog.collectionItemsContent) {
            Destroy(child.gameObject);
        }
        //Display each item in the item collection
        foreach (BeachItem item in GameManagerTB.Instance.beachItems.items.Where(item => item.CollectionId == collection.Id)) {
            var element = Instantiate(GameManagerTB.Instance.collectionItemListElementPrefab, collectionLog.collectionItemsContent);
            element.GetComponent<CollectionItemListElementInfo>().item = item;
            // Discovered items show their first child. Others hide it and tint the cell's Image
            // black at 40% alpha.
            if (GameManagerTB.Instance.discoveredItems.Contains(item.ItemId))
            {
                element.transform.GetChild(0).gameObject.SetActive(true);
            }
            else {
                element.transform.GetChild(0).gameObject.SetActive(false);
                element.transform.GetComponent<Image>().color = new Color(0, 0, 0, 0.4f);
            }
        }
    }
}
