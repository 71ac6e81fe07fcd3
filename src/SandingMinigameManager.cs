/*
 * Runs the sanding machine minigame: on start it registers itself with GameManagerTB, places a
 * copy of the item being restored in the machine and randomizes the progress bar's green zone.
 * StartSandingMachine begins the fill, swaps the lights, ping-pongs both sanding papers and keeps
 * the item target spinning and hopping between random positions. StopSandingMachine cancels those
 * tweens and moves everything back to rest. The button and lid scripts check isMachineRunning,
 * which these two methods set and clear.
 */
using Spine.Unity;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SandingMinigameManager : MonoBehaviour
{
    [HideInInspector]
    public List<Transform> targetMovementPositions = new List<Transform>();

    public static SandingMinigameManager Instance;

    public bool isMachineRunning;

    [HideInInspector]
    public GameObject sandingPaperBottom;
    [HideInInspector]
    public GameObject sandingPaperTop;
    [HideInInspector]
    public GameObject sandingMachineTarget;
    [HideInInspector]
    public GameObject yellowLight;
    [HideInInspector]
    public GameObject redLight;
    [HideInInspector]
    public Transform itemSpawnPoint;

    public GameObject itemPrefab;

    public Transform randomTarget;

    public GameObject clickDetector;

    public Image interior;
    public Sprite interiorUpgrade;
    public Image machine;
    public Sprite machineUpgrade;
    void Start()
    {
        if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1221))
        {
            interior.GetComponent<Image>().sprite = interiorUpgrade;
            machine.GetComponent<Image>().sprite = machineUpgrade;
        }
        GameManagerTB.Instance.isMinigameInProgress = true;
        GameManagerTB.Instance.currentMinigame = gameObject;
        GameObject itemInstance = Instantiate(itemPrefab, itemSpawnPoint);
        itemInstance.transform.localScale = Vector3.one * 0.9f;
        // The item data comes from the object in RestorationSlot, or from itemThatStartedMinigame
        // when the slot holds no BeachItemInfo.
        BeachItem item = (GameObject.Find("RestorationSlot").transform.GetComponentInChildren<BeachItemInfo>() == null ? GameManagerTB.Instance.itemThatStartedMinigame : GameObject.Find("RestorationSlot").transform.GetChild(0).gameObject).GetComponent<BeachItemInfo>().item;
        itemInstance.GetComponent<BeachItemInfo>().item = item;
        // The copy is shown without its sand layer, and its rust layer is hidden 0.01 seconds
        // later.
        itemInstance.transform.Find("SandLayer").gameObject.SetActive(false);
        LeanTween.delayedCall(0.01f, () =>
        {
            itemInstance.transform.Find("RustLayer").gameObject.SetActive(false);
        });
        // Relies on SandingMachineProgressBar.Instance, which that bar's Awake sets before any
        // Start runs.
        SandingMachineProgressBar.Instance.RandomizeGreenZoneY();
    }

    private void Awake()
    {
        Instance = this;
    }

    public void StartSandingMachine()
    {
        Instance.isMachineRunning = true;
        SandingMachineProgressBar.Instance.StartFill();
        LeanTween.alphaCanvas(yellowLight.GetComponent<CanvasGroup>(), 0f, 0.25f);
        LeanTween.alphaCanvas(redLight.GetComponent<CanvasGroup>(), 0.8f, 0.25f);
        LeanTween.moveLocalY(sandingPaperBottom, 115, 1.5f).setLoopPingPong();
        LeanTween.moveLocalY(sandingPaperTop, -120, 1.5f).setLoopPingPong();
        sandingPaperBottom.transform.GetChild(0).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", true);
        sandingPaperTop.transform.GetChild(0).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", true);
        MoveToRandomPosition();
        // setRepeat(-1) keeps the target spinning until StopSandingMachine cancels its tweens.
        LeanTween.rotateAroundLocal(sandingMachineTarget, Vector3.forward, 360f, 0.75f).setRepeat(-1);
    }

    public void StopSandingMachine()
    {
        // Cancelling the target's tweens also ends the MoveToRandomPosition chain and the endless
        // spin.
        LeanTween.cancel(sandingPaperBottom);
        LeanTween.cancel(sandingPaperTop);
        LeanTween.cancel(sandingMachineTarget);
        clickDetector.SetActive(false);
        LeanTween.moveLocalY(sandingPaperBottom, -120, 0.5f).setOnComplete(() => 
        {
            // Freezes each sanding paper's animation once the paper is back at rest.
            sandingPaperBottom.transform.GetChild(0).GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 0; 
        });
        LeanTween.moveLocalY(sandingPaperTop, 115, 0.5f).setOnComplete(() =>
        {
            sandingPaperTop.transform.GetChild(0).GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 0;
        });

        // Needs at least five entries in targetMovementPositions, because index 4 is where the
        // target settles on stop.
        LeanTween.move(sandingMachineTarget, targetMovementPositions[4], 0.5f);
        LeanTween.rotateZ(sandingMachineTarget, 0, 0.5f);
        LeanTween.alphaCanvas(yellowLight.GetComponent<CanvasGroup>(), 0.8f, 0.25f);
        LeanTween.alphaCanvas(redLight.GetComponent<CanvasGroup>(), 0f, 0.25f);
        isMachineRunning = false;
    }

    public void MoveToRandomPosition()
    {
        // Picks a random position other than the current randomTarget, so two hops in a row never
        // go to the same spot; the integer Random.Range excludes its upper bound. When the tween
        // completes it calls this method again, which keeps the loop going.
        randomTarget = targetMovementPositions.Where(x => x != randomTarget).ToList()[Random.Range(0, targetMovementPositions.Where(x => x != randomTarget).ToList().Count)];

        LeanTween.move(sandingMachineTarget, randomTarget, 0.5f).setOnComplete(MoveToRandomPosition);
    }
}
