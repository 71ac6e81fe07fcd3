/*
 * Handles a click by turning off the colliders of all the home manager's restoration tools, then
 * instantiating the minigame panel under the current scene and fading its canvas group in over
 * half a second.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OpenMinigamePanel : MonoBehaviour, IPointerClickHandler
{
    public GameObject minigamePanelPrefab;

    public void OnPointerClick(PointerEventData eventData)
    {
        foreach(GameObject tool in HomeManager.Instance.restorationTools)
        {
            tool.GetComponent<BoxCollider2D>().enabled = false;
        }
        GameObject minigamePanel = Object.Instantiate(minigamePanelPrefab, GameManagerTB.Instance.currentScene.transform);
        LeanTween.alphaCanvas(minigamePanel.GetComponent<CanvasGroup>(), 1f, .5f);
    }
}
