/*
 * Sets up the animal hospital screen on every enable: ambience, music and the first-visit
 * tutorial. Once per in-game day it also adds a fresh nurse greeting and lays out animal care
 * units at random across the spawn points. It then refreshes affordability on undonated units and
 * writes the daily rescue count into the bag tooltip.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class HospitalManager : MonoBehaviour
{
    public static HospitalManager Instance;
    public List<Transform> spawnPoints = new List<Transform>();

    public GameObject nurseGreetingInfoPrefab;
    public GameObject animalCareUnitPrefab;
    public GameObject emptyAnimalCareUnitPrefab;

    public GameObject displayLastTutorialButton;

    public AudioClip HospitalMusic;
    public GameObject bag;

    void Awake()
    {
        Instance = this;
    }

    public AudioSource hospitalAmbLoop;
    private void OnEnable()
    {
        GameManagerTB.Instance.currentScene = this.gameObject;
        GameManagerTB.Instance.displayLastTutorialButton = displayLastTutorialButton;

        hospitalAmbLoop.Play();

        // Captured before the flag is set, so the daily block can still tell that this is the
        // first visit.
        var isFirstVisit = !GameManagerTB.Instance.didVisitHospital;
        if (isFirstVisit)
            GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().ShowTutorial(4027);

        GameManagerTB.Instance.didVisitHospital = true;

        if (Music.Instance.source.clip.name != "hospital")
        {
            Music.Instance.source.clip = HospitalMusic;
            Music.Instance.source.Play();
        }

        if (GameManagerTB.Instance.lastInteractedDayHospital != GameManagerTB.Instance.day)
        {
            if (!isFirstVisit)
            {
                GameObject nurseGreetingInfo = Instantiate(nurseGreetingInfoPrefab, transform);
                // Picks a random line with Id 8101 to 8110 inclusive. The greeting is then moved
                // to the Nurse's sibling index, which places it just before the Nurse in draw
                // order.
                nurseGreetingInfo.GetComponent<NurseGreetingInfo>().nurseLine = GameManagerTB.Instance.nurseLines.nurseLines.Where(line => line.Id >= 8101 && line.Id <= 8110).ToList()[Random.Range(0, GameManagerTB.Instance.nurseLines.nurseLines.Where(line => line.Id >= 8101 && line.Id <= 8110).ToList().Count)];
                nurseGreetingInfo.transform.SetSiblingIndex(GameObject.Find("Nurse").transform.GetSiblingIndex());
            }

            List<CareUnitAnimal> remainingAnimals = new List<CareUnitAnimal>(GameManagerTB.Instance.careUnitAnimals.careUnitAnimals);

            // Random.Range(2, 5) yields 2 to 4, capped by the number of spawn points and animals.
            // For example, 3 points and 10 animals with a roll of 4 gives 3.
            int numOfAnimals = Mathf.Min(Random.Range(2, 5), spawnPoints.Count, remainingAnimals.Count);

            HashSet<int> animalSpawned = new HashSet<int>();

            // Collects distinct point indices. The cap above keeps the count reachable, so the
            // loop ends.
            while (animalSpawned.Count < numOfAnimals)
                animalSpawned.Add(Random.Range(0, spawnPoints.Count));

            for (int i = 0; i < spawnPoints.Count; i++)
            {
                Transform spawnPoint = spawnPoints[i];

                if (spawnPoint.childCount > 0)
                    Destroy(spawnPoint.GetChild(0).gameObject);

                if (animalSpawned.Contains(i))
                {
                    // Animals are drawn without replacement, so no animal appears twice in one
                    // day.
                    int randomIndex = Random.Range(0, remainingAnimals.Count);
                    CareUnitAnimal selectedAnimal = remainingAnimals[randomIndex];
                    remainingAnimals.RemoveAt(randomIndex);

                    GameObject careUnit = Instantiate(animalCareUnitPrefab, spawnPoint);
                    careUnit.transform.SetParent(spawnPoint);
                    careUnit.GetComponent<AnimalCareUnitInfo>().id = selectedAnimal.Id;
                }
                else
                {
                    // Points that weren't chosen still get an empty unit.
                    GameObject careUnit = Instantiate(emptyAnimalCareUnitPrefab, spawnPoint);
                    careUnit.transform.SetParent(spawnPoint);
                }
            }
        }

        foreach (Transform spawnPoint in spawnPoints)
        {
            if (spawnPoint.childCount != 0)
            {
                AnimalCareUnitInfo animalCareUnit = spawnPoint.GetChild(0).GetComponent<AnimalCareUnitInfo>();

                if (animalCareUnit != null && !animalCareUnit.didDonate)
                {
                    animalCareUnit.CheckIfAffordable();
                }
            }
        }

        // The "$" in the localized text is replaced by today's rescue count.
        bag.GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = GameManagerTB.Instance.localizedRescuedAnimalsTodayText.Replace("$",GameManagerTB.Instance.animalsRescuedToday.ToString());

        // Recording the day makes the layout step run only once per day.
        GameManagerTB.Instance.lastInteractedDayHospital = GameManagerTB.Instance.day;

    }
    /// <summary>
    /// Stops the ambience whenever the screen is deactivated.
    /// </summary>
    private void OnDisable()
    {
        hospitalAmbLoop.Stop();
    }
    public Transform ticketSpawnPoint;
}
