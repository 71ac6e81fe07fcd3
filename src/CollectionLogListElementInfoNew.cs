/*
 * Represents one collection in the newer log list. It shows a title, a count of discovered items
 * in the collection and a completion image once all of them are found. Start finds
 * CollectionLogNew on the object named "CollectionLogPanel" and fills the fields, with localized
 * text read by reflection for the current language. A click fills the shared details area and
 * rebuilds the item grid, dimming undiscovered items.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq;
using TMPro;

public class CollectionLogListElementInfoNew : MonoBehaviour , IPointerClickHandler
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
    public CollectionLogNew collectionLog;
    public TMP_Text titleText;
    public TMP_Text progressText;
    public GameObject completionImage;

    // Start is called before the first frame update
    void Start()
    {
        collectionLog = GameObject.Find("CollectionLogPanel").GetComponent<CollectionLogNew>();
        FillCollectionLogInfo();
    }

    public void FillCollectionLogInfo()
    {
        id = collection.Id;

        tier = collection.Tier;
        collectionName = collection.Name;
        collectionImage.sprite = collection.Image;
        description = collection.Description;
        // Reads the field named "Name" plus the language suffix, then turns "/z" into a comma and
        // swaps full-width punctuation for ASCII; the description below works the same way.
        localizedCollectionName = ((string)collection.GetType().GetField("Name" + LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(collection)).Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
        localizedDescription = ((string)collection.GetType().GetField("Description" + LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(collection)).Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
        // Ids of this collection's items; the HashSet keeps the Contains checks in the next count
        // fast.
        var collectionItemIds = GameManagerTB.Instance.beachItems.items.Where(item => item.CollectionId == id).Select(item => item.ItemId).ToHashSet();
        // Held as a float, so the equality check below compares the int count against this float.
        // A whole value such as 8 prints as "8".
        float totalCollectionItems = collectionItemIds.Count();
        // Counts the entries of discoveredItems whose id is in this collection's set.
        var discoveredInCollection = GameManagerTB.Instance.discoveredItems.Count(itemId => collectionItemIds.Contains(itemId));

        titleText.text = localizedCollectionName;
        // The localized template takes $1 as the discovered count and $2 as the total. For
        // example, 3 of 8 with "$1/$2" gives "3/8".
        progressText.text = GameManagerTB.Instance.localizedCollectionLogProgressText.Replace("$1", discoveredInCollection.ToString()).Replace("$2", totalCollectionItems.ToString());

        // A collection with no items gives 0 == 0, so it shows as complete.
        if (discoveredInCollection == totalCollectionItems)
        {
            completionImage.GetComponent<CanvasGroup>().alpha = 1;
        }
        else {
            completionImage.GetComponent<CanvasGroup>().alpha = 0;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!collectionLog.collectionDetails.activeInHierarchy) {
            collectionLog.collectionDetails.SetActive(true);
        }
        // The arrows are refreshed on every click, including the automatic first click from
        // CollectionLogNew.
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
            // Discovered items show their first child. Others hide it and get a black tint at 40%
            // alpha.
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
