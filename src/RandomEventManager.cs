/*
 * StartRandomEvent picks a random spawn point, creates eventPrefab under it, and moves it to the
 * end point at the same list index at 3.4 units per second. On arrival it dances three times, then
 * loops its walk animation. After 3 seconds it moves back to the spawn point in the same travel
 * time and is destroyed. The static Instance is the most recent manager to run Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomEventManager : MonoBehaviour
{
    public static RandomEventManager Instance;
    public List<GameObject> spawnPoints = new List<GameObject>();
    public List<GameObject> endPoints = new List<GameObject>();
    public GameObject eventPrefab;

    void Awake()
    {
        Instance = this;
    }

    public void StartRandomEvent()
    {
        GameObject selectedSpawnPoint = spawnPoints[Random.Range(0, spawnPoints.Count)];
        // IndexOf returns the first match, so a spawn point listed twice always pairs with its
        // first index. endPoints needs an entry at every spawn index.
        int index = spawnPoints.IndexOf(selectedSpawnPoint);
        GameObject eventInstance = Instantiate(eventPrefab, selectedSpawnPoint.transform);
        GameObject endPoint = endPoints[index];
        float distance = Vector2.Distance(eventInstance.transform.position, endPoint.transform.position);
        float speed = 3.4f;
        // A 6.8-unit distance gives 6.8 / 3.4 = 2 seconds for each leg of the trip.
        float time = distance / speed;
        LeanTween.move(eventInstance, endPoint.transform, time).setOnComplete(() =>
        {
                
        eventInstance.transform.GetChild(0).GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "dancing", false);
        // Each queued animation starts when the previous one finishes, with no extra delay.
        eventInstance.transform.GetChild(0).GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.AddAnimation(0, "dancing", false, 0);
        eventInstance.transform.GetChild(0).GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.AddAnimation(0, "dancing", false, 0);
        eventInstance.transform.GetChild(0).GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.AddAnimation(0, "walk", true, 0);

// The 3-second wait starts only when the outbound move completes.
LeanTween.delayedCall(3f, () =>
{
    LeanTween.move(eventInstance, selectedSpawnPoint.transform, time).setOnComplete(() =>
    {
        Destroy(eventInstance);
    });
        });
        });
    }

}
