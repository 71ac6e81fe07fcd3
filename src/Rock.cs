/*
 * When clicked, opens the rock-breaking minigame panel under the current scene and fades it in
 * over 0.5 s, unless such a panel already exists.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;

public class Rock : MonoBehaviour, IPointerClickHandler
{
    public GameObject rockBreakingMinigameManagerPrefab;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (GameObject.Find("RockBreakingMinigame(Clone)") == null)
        {
            GameObject instance = Instantiate(rockBreakingMinigameManagerPrefab, GameManagerTB.Instance.currentScene.transform);
            LeanTween.alphaCanvas(instance.GetComponent<CanvasGroup>(), 1, 0.5f);
        }
    }
}
