/*
 * Any click on this object stops the sanding progress bar through its shared instance.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SandingMinigameClickDetector : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        SandingMachineProgressBar.Instance.StopFill();
    }
}
