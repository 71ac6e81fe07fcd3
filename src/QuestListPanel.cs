/*
 * Spawns one quest prefab per quest in the game manager's quest list under the content transform
 * and hands each listing its quest. After a short delay, it moves every listing whose claim button
 * is active to the top of the list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class QuestListPanel : MonoBehaviour
{
    public Transform content;

    void Start()
    {
        ListQuests();
    }

    public void ListQuests()
    {
        foreach (Quest quest in GameManagerTB.Instance.quests.quests)
        {
            GameObject listingGO = Instantiate(GameManagerTB.Instance.questPrefab, content.transform);
            listingGO.GetComponent<QuestInfo>().quest = quest;
        }

        // The reorder runs 0.02 seconds after the listings are created, not in the same frame.
        // Each claimable listing is made first sibling in turn, so claimable listings end up above
        // the rest in reverse order. For example, A, B, C with A and C claimable becomes C, A, B.
        LeanTween.delayedCall(0.02f, () =>
        {
            List<GameObject> quests = new List<GameObject>();
            // The children are copied into a list before any reordering, so moving siblings does
            // not disturb the loop.
            quests.AddRange(content.GetComponentsInChildren<QuestInfo>().Select(quest => quest.gameObject));

            foreach (GameObject quest in quests)
            {
                if (quest.GetComponent<QuestInfo>().claimButton.activeInHierarchy)
                {
                    quest.transform.SetAsFirstSibling();
                }
            }
        });
    }
}
