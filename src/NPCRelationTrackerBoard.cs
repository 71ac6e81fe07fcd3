/*
 * Opens the NPC relationship panel when the board is clicked. In the demo it plays a negative
 * sound and shows a full-game warning instead.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class NPCRelationTrackerBoard : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        if (DemoManager.instance.IsDemo() == true)
        {
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UINegative").GetComponent<AudioSource>());
            GameManagerTB.Instance.DisplayWarningMessage(GameManagerTB.Instance.availableInFullGameMessagePrefab, this.transform, 1f, 0.5f);
        }
        else
        {
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("OpenScrapbook").GetComponent<AudioSource>());
            // The panel is created under PlayerHomeManager's transform, and its canvas group fades
            // to 1 over 0.25 s.
            GameObject npcTrackingTable = Instantiate(GameManagerTB.Instance.npcRelationTrackerBoardPanelPrefab, PlayerHomeManager.Instance.transform);
            LeanTween.alphaCanvas(npcTrackingTable.GetComponent<CanvasGroup>(), 1, 0.25f);
        }
    }
}
