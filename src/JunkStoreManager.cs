/*
 * Runs the junk store scene each time it is shown: ambience and music start. Once per in-game day
 * the stock on the spawn points is rebuilt from the trash collected on the beach, and fixed
 * tutorial items are added on the first tutorial visit. A daily category is drawn at random, and a
 * greeting panel reads it back from selectedCategory. GetSpawnPointPrioritizingEmptySlots places
 * every new item, and recycling-bin tooltips are localized on Start. lastInteractedDayJunkStore is
 * written on every enable, so reopening the store on the same day keeps its stock.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JunkStoreManager : MonoBehaviour
{
    public static JunkStoreManager Instance;

    [HideInInspector] public List<Transform> spawnPoints = new List<Transform>();
    public AudioClip JunkStoreMusic;
    public GameObject spawnPointsParent;
    [HideInInspector] public Transform ticketSpawnPoint;

    public GameObject junkmanGreetingInfoPrefab;

    [HideInInspector] public List<string> categories = new List<string>();
    public string selectedCategory;

    public GameObject displayLastTutorialButton;

    public GameObject mapButton;

    public List<GameObject> recyclingBins = new List<GameObject>();
    public List<int> tutorialItems = new List<int>();

    public AudioSource junkStoreAmbLoop;
    public AudioSource junkStoreAmbLoop2;

    private void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        // Registers this store as the current scene and hands over its tutorial button on each
        // enable.
        GameManagerTB.Instance.currentScene = gameObject;
        GameManagerTB.Instance.displayLastTutorialButton = displayLastTutorialButton;

        junkStoreAmbLoop.Play();
        junkStoreAmbLoop2.Play();

        // Music is left running if the current clip is named "recycle 2"; otherwise JunkStoreMusic
        // is assigned and started from the beginning.
        if (Music.Instance.source.clip.name != "recycle 2")
        {
            Music.Instance.source.clip = JunkStoreMusic;
            Music.Instance.source.Play();
        }

        // Restocking happens only on the first enable of each in-game day.
        if (GameManagerTB.Instance.lastInteractedDayJunkStore != GameManagerTB.Instance.day)
        {
            // Yesterday's stock is removed except items sent from the workshop. Their flag is
            // cleared below, so they survive exactly one restock. Destroy waits for the frame's
            // end, so each item leaves its spawn point now and the point counts as empty below.
            foreach (BeachItemInfo child in spawnPointsParent.GetComponentsInChildren<BeachItemInfo>())
            {
                if (!child.sentFromWorkshop)
                {
                    child.transform.SetParent(null);
                    Destroy(child.gameObject);
                }
            }

            foreach (var child in spawnPointsParent.GetComponentsInChildren<BeachItemInfo>())
                child.sentFromWorkshop = false;

            bool tutorialVisit = false;
            // The tutorial branch runs only while the tutorial manager is enabled and on the first
            // visit; it hides and disables the map button and seeds the store with tutorialItems.
            if (GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().enabled && GameManagerTB.Instance.didVisitJunkStore == false)
            {
                GameManagerTB.Instance.didVisitJunkStore = true;
                tutorialVisit = true;

                mapButton.GetComponent<Button>().interactable = false;
                mapButton.GetComponent<CanvasGroup>().alpha = 0;

                foreach (var itemId in tutorialItems)
                {
                    GameObject itemInstance = Instantiate(ItemSpawner.instance.itemPrefab, transform);

                    Transform selectedSpawnPoint = GetSpawnPointPrioritizingEmptySlots();
                    itemInstance.transform.SetParent(selectedSpawnPoint);

                    itemInstance.transform.localPosition = Vector3.zero;
                    itemInstance.transform.localScale = Vector3.one * 0.4f;

                    itemInstance.GetComponent<BeachItemInfo>().item = ItemSpawner.instance.items.GetItemById(itemId);
                }

                // The tutorial appears after 0.25 seconds, and the map tooltip is cleared at the
                // same moment.
                LeanTween.delayedCall(0.25f, () =>
                {
                    GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().ShowTutorial(4020);
                    mapButton.GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = "";
                });
            }

            // categories must not be empty: Random.Range(0, 0) returns 0, and indexing an empty
            // list throws.
            selectedCategory = categories[Random.Range(0, categories.Count)];

            // The junkman greets with a random line naming the category, except on the tutorial visit.
            if (!tutorialVisit)
            {
                GameObject junkmanGreetingInfo = Instantiate(junkmanGreetingInfoPrefab, transform);
                // The greeting reads selectedCategory when it starts, which is why the category is
                // picked before the greeting is created.
                junkmanGreetingInfo.GetComponent<JunkmanGreetingInfo>().junkmanLine = GameManagerTB.Instance.junkmanLines.junkmanLines[Random.Range(0, GameManagerTB.Instance.junkmanLines.junkmanLines.Count)];
            }

            // Every id in trashItemsCollectedFromBeach adds one item; the list is only read here,
            // not cleared.
            foreach (var itemId in GameManagerTB.Instance.trashItemsCollectedFromBeach)
            {
                // Each item is created under this object, then moved onto the chosen point at its
                // centre and at 0.4 scale.
                GameObject itemInstance = Instantiate(ItemSpawner.instance.itemPrefab, transform);

                Transform selectedSpawnPoint = GetSpawnPointPrioritizingEmptySlots();
                itemInstance.transform.SetParent(selectedSpawnPoint);

                itemInstance.transform.localPosition = Vector3.zero;
                itemInstance.transform.localScale = Vector3.one * 0.4f;

                itemInstance.GetComponent<BeachItemInfo>().item = ItemSpawner.instance.items.GetItemById(itemId);
            }
        }

        GameManagerTB.Instance.lastInteractedDayJunkStore = GameManagerTB.Instance.day;
    }

    /// <summary>
    /// Picks uniformly among spawn points with no children; with 5 points of which 2 are empty, one
    /// of those 2 is returned. When all points are taken it picks from every point, so items stack,
    /// and an empty spawnPoints list throws.
    /// </summary>
    public Transform GetSpawnPointPrioritizingEmptySlots()
    {
        List<Transform> emptyPoints = new List<Transform>();
        foreach (Transform spawnPoint in spawnPoints)
        {
            if (spawnPoint.childCount == 0)
                emptyPoints.Add(spawnPoint);
        }

        if (emptyPoints.Count > 0)
            return emptyPoints[Random.Range(0, emptyPoints.Count)];

        return spawnPoints[Random.Range(0, spawnPoints.Count)];
    }

    void Start()
    {
        LocalizeTooltips();
    }

    public void LocalizeTooltips()
    {
        foreach (var recyclingBin in recyclingBins)
        {
            // Each bin's tag is the key for its IngameText entry.
            IngameText ingameText = GameManagerTB.Instance.ingameTexts.GetIngameTextByText(recyclingBin.tag);
            // The localized field is found by name: "Text" plus the language suffix, so suffix
            // "_G" reads Text_G and an empty suffix reads Text.
            string text = (string)ingameText.GetType().GetField($"Text{GameManagerTB.Instance.localizationSuffixManager.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)}").GetValue(ingameText);

            recyclingBin.GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = text;
        }
    }

    private void OnDisable()
    {
        // Ambience stops when the store is hidden and restarts in OnEnable.
        junkStoreAmbLoop.Stop();
        junkStoreAmbLoop2.Stop();
    }
}
