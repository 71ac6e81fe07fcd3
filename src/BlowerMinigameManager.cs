/*
 * Sets up the blower minigame on Start: it registers itself as the current minigame, swaps the
 * blower sprite when upgrade 1220 is owned, and spawns a non-draggable copy of the item at 0.9
 * scale. The copy's SandLayer becomes the Blower's target canvas. The source is the restoration
 * slot's child when the slot holds a BeachItemInfo, otherwise the item that started the minigame;
 * the source's own sand painting and collider are disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlowerMinigameManager : MonoBehaviour
{
    public static BlowerMinigameManager Instance;

    public GameObject blower;
    public GameObject itemPrefab;
    public Transform itemSpawnPoint;
    public Sprite blowerUpgrade;

    private void Awake()
    {
        // The most recently awakened instance replaces any earlier one.
        Instance = this;
    }
    private void Start()
    {
        if(GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1220))
        {
            blower.GetComponent<Image>().sprite = blowerUpgrade;
        }
        GameManagerTB.Instance.isMinigameInProgress = true;
        GameManagerTB.Instance.currentMinigame = gameObject;
        GameObject item = Instantiate(itemPrefab, itemSpawnPoint);
        item.transform.localScale = Vector3.one * 0.9f;
        bool isSlotEmpty = GameObject.Find("RestorationSlot").transform.GetComponentInChildren<BeachItemInfo>() == null;
        GameObject sourceItem = isSlotEmpty ? GameManagerTB.Instance.itemThatStartedMinigame : GameObject.Find("RestorationSlot").transform.GetChild(0).gameObject;
        BeachItem beachItem = sourceItem.GetComponent<BeachItemInfo>().item;
        item.GetComponent<BeachItemInfo>().item = beachItem;
        item.GetComponent<BeachItemInfo>().isDraggable = false;
        sourceItem.transform.Find("SandLayer").GetComponent<PaintingManager>().enabled = false;
        sourceItem.transform.Find("SandLayer").GetComponent<BoxCollider2D>().enabled = false;
        blower.GetComponent<Blower>().targetCanvas = item.transform.Find("SandLayer").gameObject;
    }
}
