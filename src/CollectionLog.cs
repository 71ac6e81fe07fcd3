/*
 * Builds the list of collections. On start it destroys the old list entries and creates one
 * element per collection from the game manager's data. After a short delay it simulates a click on
 * the first entry so the details area is filled.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CollectionLog : MonoBehaviour
{
    public Transform collectionsContent;
    public GameObject collectionDetails;
    public TMP_Text collectionDetailsCollectionNameText;
    public Image collectionDetailsCollectionImage;
    public TMP_Text collectionDetailsCollectionDescriptionText;
    public Transform collectionItemsContent;

    // Start is called before the first frame update
    void Start()
    {
        DisplayCollections();
    }

    public void DisplayCollections() {
        //Remove old list elements
        foreach (Transform child in collectionsContent) {
            Destroy(child.gameObject);
        }
        //Display each collection in the collection log
        foreach (Collection collection in GameManagerTB.Instance.collections.collections) {
            var element = Instantiate(GameManagerTB.Instance.collectionLogListElementPrefab, collectionsContent);
            element.GetComponent<CollectionLogListElementInfo>().collection = collection;
        }
        // The 0.05 second delay lets the new elements run Start, which finds the panel and fills
        // their localized text, before the click reads those values.
        LeanTween.delayedCall(0.05f, () =>
        {
            collectionsContent.GetChild(0).GetComponent<CollectionLogListElementInfo>().OnPointerClick(null);
        });
    }
}
