/*
 * Toggles the sanding machine lid between its open and closed objects on click, only while the
 * machine is idle, and first plays the sound for the change that is about to happen.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SandingMachineLid : MonoBehaviour, IPointerClickHandler
{
    public GameObject lidOpen;
    public GameObject lidClosed;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!SandingMinigameManager.Instance.isMachineRunning)
        {
            if (lidOpen.activeInHierarchy)
            {
                GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("CloseMachineDoor").GetComponent<AudioSource>());
            }
            else
            {
                GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("OpenMachineDoor").GetComponent<AudioSource>());
            }
            // Both objects flip together, so they stay opposite only if they start opposite; the
            // start button checks for an active LidClosed.
            lidOpen.SetActive(!lidOpen.activeInHierarchy);
            lidClosed.SetActive(!lidClosed.activeInHierarchy);
        }
    }
}
