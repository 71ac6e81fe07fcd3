/*
 * Opens the quest board when clicked. In the demo it plays a negative sound and shows an
 * available-in-full-game warning. Otherwise it creates the quest board panel under PlayerHome,
 * fades it in over a quarter second and fades out the quest-board alert.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CorkBoard : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        if (DemoManager.instance.IsDemo()) {
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UINegative").GetComponent<AudioSource>());
            GameManagerTB.Instance.DisplayWarningMessage(GameManagerTB.Instance.availableInFullGameMessagePrefab, transform, 1, 0.5f);
        }
        else {
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("OpenBulletinBoard").GetComponent<AudioSource>());
            var questBoardPanel = Instantiate(GameManagerTB.Instance.questBoardPanelPrefab, GameObject.Find("PlayerHome").transform).GetComponent<CanvasGroup>();
            LeanTween.alphaCanvas(questBoardPanel, 1f, 0.25f);
            LeanTween.alphaCanvas(GameManagerTB.Instance.alertQuestBoard.GetComponent<CanvasGroup>(), 0f, 0.25f).setOnComplete(() =>
            {
                // The alert is deactivated only after its fade completes, so the fade stays
                // visible.
                GameManagerTB.Instance.alertQuestBoard.SetActive(false);
            });
        }
    }
}
