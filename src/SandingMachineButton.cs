/*
 * Handles clicks on the sanding machine's start and stop buttons. The same script sits on both
 * objects, and they are told apart by the names StartButton and StopButton. Starting needs the
 * machine to be idle, an active LidClosed object and an item under the machine target. Stopping
 * needs the machine to be running and passes control to the progress bar.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SandingMachineButton : MonoBehaviour, IPointerClickHandler
{
    public Sprite startButtonNormalSprite;
    public Sprite startButtonPressedSprite;
    public Sprite stopButtonNormalSprite;
    public Sprite stopButtonPressedSprite;

    public AudioSource machineWorkingLoop;
    public AudioSource machineButton;
    public AudioSource sandingMachineHumLoop;

    void Start()
    {
        // The audio sources are looked up under the Audio object at start, which replaces any set
        // in the inspector.
        machineWorkingLoop = GameObject.Find("Audio").transform.Find("MachineWorkingLoop").GetComponent<AudioSource>();
        machineButton = GameObject.Find("Audio").transform.Find("MachineButton").GetComponent<AudioSource>();
        sandingMachineHumLoop = GameObject.Find("Audio").transform.Find("SandingMachineHumLoop").GetComponent<AudioSource>();
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        if(!SandingMinigameManager.Instance.isMachineRunning && GameObject.Find("LidClosed") != null && SandingMinigameManager.Instance.sandingMachineTarget.transform.childCount != 0 && transform.name == "StartButton")
        {
            gameObject.GetComponent<Image>().sprite = startButtonPressedSprite;
            SandingMinigameManager.Instance.StartSandingMachine();
            GameAudioManager.instance.Play(machineButton);
            machineWorkingLoop.Play();
            sandingMachineHumLoop.Play();
        }
        else
        {
            if (SandingMinigameManager.Instance.isMachineRunning && transform.name == "StopButton")
            {
                gameObject.GetComponent<Image>().sprite = stopButtonPressedSprite;
                GameObject.Find("StartButton").GetComponent<Image>().sprite = startButtonNormalSprite;
                // StopFill scores the run and calls SandingMinigameManager.StopSandingMachine,
                // which clears isMachineRunning; the start button's sprite is reset here because
                // nothing else resets it.
                SandingMachineProgressBar.Instance.StopFill();
                GameAudioManager.instance.Play(machineButton);
                machineWorkingLoop.Stop();
                sandingMachineHumLoop.Stop();
            }
        }
    }
}
