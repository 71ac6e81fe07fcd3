/*
 * Fills the newer collection log. On start it clears the list and creates one
 * CollectionLogListElementInfoNew per collection from the game manager's data. After 0.05 seconds
 * it clicks the first entry so the details area shows it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class CollectionLogNew : MonoBehaviour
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
            var element = Instantiate(GameManagerTB.Instance.collectionLogListElementPrefabNew, collectionsContent);
            element.GetComponent<CollectionLogListElementInfoNew>().collection = collection;
        }
        // The delay lets the new elements run Start and fill their text before the click reads it;
        // the click needs at least one collection to exist.
        LeanTween.delayedCall(0.05f, () =>
        {
            collectionsContent.GetChild(0).GetComponent<CollectionLogListElementInfoNew>().OnPointerClick(null);
        });
    }
}
