/*
 * Creates one relationship row per NPC, in npcList order, and assigns its npc before the row's own
 * Start fills it in.
 */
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
            GameObject listElement = Instantiate(GameManagerTB.Instance.npcRelationshipListElementPrefab, content);
            listElement.GetComponent<NPCRelationshipListElementInfo>().npc = npc;
        }
    }
}
