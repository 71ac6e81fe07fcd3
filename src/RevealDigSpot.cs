/*
 * A trigger on a child of the rake that reveals buried dig spots as the rake passes over them.
 * Entering an unrevealed spot that still has a child plays a random reveal sound and calls
 * RevealSpot. RevealSpot fades and scales the spot in and counts it in
 * GameManagerTB.numOfDigSpotsRevealed. While the tutorial manager is enabled, the first and second
 * reveals replace the spot's buried child with a fixed item, end the rake drag and lock the rake.
 * Leaving a revealed spot calls StopDigging on it.
 */
using UnityEngine;
using UnityEngine.UI;

public class RevealDigSpot : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// One source is picked at random for each reveal, so the array needs at least one entry.
    /// </summary>
    public AudioSource[] revealDigSpotAudios;
    private void OnTriggerEnter2D(Collider2D other)
    {
        // transform.parent must carry a Rake. No reveals happen while the rake slides back to its
        // start. isRevealed limits each spot to one reveal through this trigger, and a spot with
        // no child has nothing to reveal.
        if (other.gameObject.tag == "DigSpot" && !transform.parent.GetComponent<Rake>().isReturningToOrgPos && 
            !other.GetComponent<DigSpot>().isRevealed && other.transform.childCount != 0)
        {
            GameAudioManager.instance.Play(revealDigSpotAudios[Random.Range(0, revealDigSpotAudios.Length)]);
            RevealSpot(other.gameObject);
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {

    }

    private void OnTriggerExit2D(Collider2D other)
    {
        // Whenever the rake leaves a spot that is already revealed, that spot is told to stop
        // digging.
        if (other.gameObject.tag == "DigSpot" && other.GetComponent<DigSpot>().isRevealed)
        {
            other.gameObject.GetComponent<DigSpot>().StopDigging();
        }
    }

    public void RevealSpot(GameObject digSpot)
    {
        digSpot.GetComponent<DigSpot>().isRevealed = true;
        // The spot fades to full opacity and scales to one over 0.25 s.
        LeanTween.alphaCanvas(digSpot.GetComponent<CanvasGroup>(), 1, 0.25f);
        LeanTween.scale(digSpot, Vector3.one, 0.25f);

        // The tutorial steps read the count before this call's increment: 0 means the first reveal
        // and 1 the second. Later reveals skip both branches.
        if (GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().enabled)
        {
            if (GameManagerTB.Instance.numOfDigSpotsRevealed == 0)
            {
                GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().ShowTutorial(4003);
                // A guide arrow spawns at the shovel spawn point, and the rake is dropped and
                // locked so the player moves on to the next step.
                Instantiate(GameManagerTB.Instance.tutorialArrowPrefab, GameObject.Find("ArrowSpawnPointShovel").transform);
                GameObject.Find("Rake").GetComponent<Rake>().EndDrag();
                GameObject.Find("Rake").GetComponent<Rake>().isDraggable = false;
                // The spot's existing buried child is destroyed and replaced with a new item
                // prefab carrying a fixed item id, so the tutorial finds the same item every time.
                Destroy(digSpot.transform.GetChild(0).gameObject);

                GameObject instance = Instantiate(ItemSpawner.instance.itemPrefab, digSpot.transform);
                instance.GetComponent<BeachItemInfo>().item = ItemSpawner.instance.items.GetItemById(140);
                instance.GetComponent<BeachItemInfo>().isBuried = true;
                instance.transform.SetParent(digSpot.transform);
                // Buried look: a black tint at 0.16 alpha, the same in both tutorial branches.
                instance.GetComponent<Image>().color = Color.black;
                instance.GetComponent<CanvasGroup>().alpha = 0.16f;
                // The dig time comes from the item, then one upgrade multiplier applies. Ids are
                // checked in order 1212, 1211, 1210, so the best owned one wins. Example: DigTime
                // 4 with 1211 gives 2.8.
                instance.transform.parent.GetComponent<DigSpot>().holdTimeRequired = instance.GetComponent<BeachItemInfo>().item.DigTime;

                float digTimeReductionMultiplier = 1f;

                if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1212))
                {
                    digTimeReductionMultiplier = 0.5f;
                }
                else if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1211))
                {
                    digTimeReductionMultiplier = 0.7f;
                }
                else if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1210))
                {
                    digTimeReductionMultiplier = 0.85f;
                }

                instance.transform.parent.GetComponent<DigSpot>().holdTimeRequired *= digTimeReductionMultiplier;
            }
            else if (GameManagerTB.Instance.numOfDigSpotsRevealed == 1)
            {
                // On the second reveal the rake is locked again, and the treasure bag and its
                // capacity text fade out over 0.25 s. The bag is deactivated only once its fade
                // completes.
                GameObject.Find("Rake").GetComponent<Rake>().EndDrag();
                GameObject.Find("Rake").GetComponent<Rake>().isDraggable = false;

                LeanTween.alphaCanvas(GameObject.Find("Beach(Scrollable)").GetComponent<BeachManager>().treasureBag.GetComponent<CanvasGroup>(), 0, 0.25f)
                    .setOnComplete(() => {
                        GameObject.Find("Beach(Scrollable)").GetComponent<BeachManager>().treasureBag.SetActive(false);
                    });

                LeanTween.alphaCanvas(GameObject.Find("Beach(Scrollable)").GetComponent<BeachManager>().treasureBagCapacityText.GetComponent<CanvasGroup>(), 0, 0.25f);

                Destroy(digSpot.transform.GetChild(0).gameObject);
                GameObject instance = Instantiate(ItemSpawner.instance.itemPrefab, digSpot.transform);
                instance.GetComponent<BeachItemInfo>().item = ItemSpawner.instance.items.GetItemById(91);
                instance.GetComponent<BeachItemInfo>().isBuried = true;
                instance.transform.SetParent(digSpot.transform);
                instance.GetComponent<Image>().color = Color.black;
                instance.GetComponent<CanvasGroup>().alpha = 0.16f;
                // The dig time and the upgrade multipliers are set up the same way as in the first
                // reveal branch.
                instance.transform.parent.GetComponent<DigSpot>().holdTimeRequired = instance.GetComponent<BeachItemInfo>().item.DigTime;

                float digTimeReductionMultiplier = 1f;

                if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1212))
                {
                    digTimeReductionMultiplier = 0.5f;
                }
                else if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1211))
                {
                    digTimeReductionMultiplier = 0.7f;
                }
                else if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1210))
                {
                    digTimeReductionMultiplier = 0.85f;
                }

                instance.transform.parent.GetComponent<DigSpot>().holdTimeRequired *= digTimeReductionMultiplier;
            }    
        }
        // This runs on every call, tutorial or not, so the counter equals the number of RevealSpot
        // calls.
        GameManagerTB.Instance.numOfDigSpotsRevealed++;
    }
}
