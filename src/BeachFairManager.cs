using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Beach fair scene. Each new day it puts up one minigame booth, picked at random; the first visit
/// under the tutorial gets the wheel's tutorial version instead, with the map button locked until
/// the wheel has been spun. The minigames lock and unlock mapButton while a round runs and play
/// confetti on a win.
/// </summary>
public class BeachFairManager : MonoBehaviour
{
    public static BeachFairManager Instance;

    public GameObject mapButton;
    public SkeletonGraphic confetti;
    public GameObject displayLastTutorialButton;

    public AudioClip beachFairMusic;

    public List<GameObject> minigamePrefabs = new List<GameObject>();
    public GameObject tutorialMinigamePrefab;
    public GameObject currentMinigame;

    private void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        GameManagerTB.Instance.currentScene = gameObject;
        GameManagerTB.Instance.displayLastTutorialButton = displayLastTutorialButton;

        if (beachFairMusic != null && Music.Instance.source.clip != beachFairMusic)
        {
            Music.Instance.source.clip = beachFairMusic;
            Music.Instance.source.Play();
        }

        // The booth is rebuilt only on the first visit of a day; later visits keep it.
        if (GameManagerTB.Instance.lastInteractedDayBeachFair != GameManagerTB.Instance.day)
        {
            if (currentMinigame != null)
            {
                Destroy(currentMinigame);
            }

            bool tutorial = GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().enabled
                && !GameManagerTB.Instance.didVisitBeachFair && tutorialMinigamePrefab != null;

            GameObject prefab = tutorial ? tutorialMinigamePrefab : null;
            if (prefab == null && minigamePrefabs.Count > 0)
            {
                prefab = minigamePrefabs[Random.Range(0, minigamePrefabs.Count)];
            }

            if (prefab != null)
            {
                currentMinigame = Instantiate(prefab, transform);
                // Under the map button and the HUD, so the map (opened just under GoldInfo) covers the booth.
                currentMinigame.transform.SetSiblingIndex(mapButton.transform.GetSiblingIndex());
            }

            // The tutorial wheel's spin end (SpinButton) unlocks the map again.
            if (tutorial)
            {
                mapButton.GetComponent<Button>().interactable = false;
            }
        }

        GameManagerTB.Instance.didVisitBeachFair = true;
        GameManagerTB.Instance.lastInteractedDayBeachFair = GameManagerTB.Instance.day;
    }
}
