/*
 * In Start, shows at most one reminder, and the recycling center takes priority over the workshop.
 * The recycling reminder appears when beach trash is held and the junk store was not used today,
 * or when any junk spawn point has a child. Otherwise, the workshop reminder appears when beach
 * items are held and home was not used today, or when the home treasure bag holds an item.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using System.Linq;

public class NewDayWarningPanel : MonoBehaviour
{
    public GameObject workshopNotification;
    public GameObject recyclingCenterNotification;
    public GameObject notificationContainer;
    public JunkStoreManager junkStoreManager;
    public HomeManager homeManager;
    public string destination;

    void Start()
    {
        junkStoreManager = GameManagerTB.Instance.junkSceneParent.GetComponent<JunkStoreManager>();
        homeManager = GameManagerTB.Instance.homeParent.GetComponent<HomeManager>();
        if ((GameManagerTB.Instance.trashItemsCollectedFromBeach.Count > 0 && GameManagerTB.Instance.lastInteractedDayJunkStore != GameManagerTB.Instance.day) || (junkStoreManager.spawnPoints.Where(x => x.childCount != 0).Count() > 0))
        {
            recyclingCenterNotification.SetActive(true);
        }
        else if ((GameManagerTB.Instance.itemsCollectedFromBeach.Count > 0 && GameManagerTB.Instance.lastInteractedDayHome != GameManagerTB.Instance.day) || (homeManager.treasureBag.GetComponentInChildren<BeachItemInfo>() != null))
        {
            workshopNotification.SetActive(true);
        }
    }
}
