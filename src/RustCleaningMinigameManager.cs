/*
 * Sets up the rust-cleaning minigame when its panel starts. It registers itself as the static
 * Instance and as GameManagerTB's current minigame, sets the spray hold time from upgrade 1219,
 * and spawns a display copy of the item being restored. The copy has its sand cleaned and cannot
 * be dragged, the source item's rust painting is switched off, and the sponge is pointed at the
 * copy's RustLayer.
 */
using UnityEngine;
using UnityEngine.UI;

public class RustCleaningMinigameManager : MonoBehaviour
{
    public static RustCleaningMinigameManager Instance;

    public GameObject detector;
    public GameObject sponge;

    public GameObject itemPrefab;

    public Transform itemSpawnPoint;

    private void Awake()
    {
        // Set in Awake so it exists before any Start runs; RustSpray reads itemSpawnPoint through
        // it.
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1219))       
        {
            // Owning the upgrade halves the hold time, from 2.5 s to 1.25 s.
            detector.GetComponent<RustSprayDetector>().timeRequired = 1.25f;
        }
        else
        {
            detector.GetComponent<RustSprayDetector>().timeRequired = 2.5f;
        }

        GameManagerTB.Instance.isMinigameInProgress = true;
        GameManagerTB.Instance.currentMinigame = gameObject;

        GameObject instance = Instantiate(itemPrefab, itemSpawnPoint);
        instance.transform.localScale = Vector3.one * 0.9f;

        // Use the item in the restoration slot if the player placed one there.
        GameObject sourceItem = GameObject.Find("RestorationSlot").transform.GetComponentInChildren<BeachItemInfo>() == null
            ? GameManagerTB.Instance.itemThatStartedMinigame
            : GameObject.Find("RestorationSlot").transform.GetChild(0).gameObject;

        BeachItem item = sourceItem.GetComponent<BeachItemInfo>().item;
        instance.GetComponent<BeachItemInfo>().item = item;
        instance.GetComponent<BeachItemInfo>().isDraggable = false;

        instance.transform.Find("SandLayer").gameObject.SetActive(false);
        instance.GetComponent<BeachItemInfo>().isSandCleaned = true;

        // The source item's RustLayer painting and collider are turned off, so only the copy's
        // layer is worked on.
        sourceItem.transform.Find("RustLayer").GetComponent<PaintingManager>().enabled = false;
        sourceItem.transform.Find("RustLayer").GetComponent<BoxCollider2D>().enabled = false;

        sponge.GetComponent<Sponge>().targetCanvas = instance.transform.Find("RustLayer").gameObject;
    }
}
