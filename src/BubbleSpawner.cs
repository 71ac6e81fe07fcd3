/*
 * Schedules bubbles to drift across Island1. Twenty seconds after enabling, spawn point i gets a
 * bubble 20·i seconds later. Each bubble bobs 100 units down and back and moves horizontally to
 * its paired destroy point over 10–13 s, then is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class BubbleSpawner : MonoBehaviour
{
    private void OnEnable()
    {
        LeanTween.delayedCall(20f, () =>
        {
            for (int i = 0; i < bubbleSpawnPoints.Count; i++)
            {
                // Copying i gives each delayed call its own spawn index.
                int index = i;
                LeanTween.delayedCall(index * 20f, () => 
                {
                    SpawnBubble(index);
                });
            }   
        });
    }
    public List<GameObject> bubblePrefabs = new List<GameObject>();
    public List<Transform> bubbleSpawnPoints = new List<Transform>();
    public List<Transform> bubbleDestroyPoints = new List<Transform>();
    private void SpawnBubble(int index)
    {
        // A skipped spawn is not retried; another round is scheduled only when the object is
        // enabled again.
        if (GameObject.Find("Map(Clone)") != null || GameManagerTB.Instance.currentBeachParent.name != "Island1")
        {
            return;
        }

        GameObject bubble = Instantiate(bubblePrefabs[Random.Range(0, bubblePrefabs.Count)], bubbleSpawnPoints[index]);
        bubble.transform.SetParent(GameManagerTB.Instance.currentBeachParent.transform);

        var localPos = bubble.transform.localPosition;
        float originalY = localPos.y;

        LeanTween.moveLocalY(bubble, originalY - 100f, 2f)
                 .setEase(LeanTweenType.easeInOutSine)
                 .setLoopPingPong();

        LeanTween
            .moveX(bubble, bubbleDestroyPoints[index].transform.position.x, Random.Range(10, 14))
            .setOnComplete(() =>
            {
                Destroy(bubble);
            });
    }
}
