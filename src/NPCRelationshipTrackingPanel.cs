using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class NPCRelationshipTrackingPanel : MonoBehaviour
{
    public Transform content;

    void Start()
    {
        ListNPCs();
    }

    public void ListNPCs()
    {
        foreach (NPC npc in GameManagerTB.Instance.npcList.npcs)
        {
            // The element's Start runs later, so it sees this npc assignment.
            GameObject temp = Instantiate(GameManagerTB.Instance.npcRelationshipListElementPrefab, content);
            temp.GetComponent<NPCRelationshipListElementInfo>().npc = npc;
        }
    }
}
