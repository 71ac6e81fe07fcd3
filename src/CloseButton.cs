using UnityEngine;

/// <summary>
/// Closes the panel it sits in: the minigame or collection log panel that was instantiated under
/// the current scene root (this object or one of its parents). Closing a restoration minigame
/// also ends it and gives the workshop tools their clicks back, which OpenMinigamePanel took.
/// </summary>
public class CloseButton : MonoBehaviour
{
    private bool isClosing;

    public void ClosePanel()
    {
        if (isClosing)
        {
            return;
        }
        isClosing = true;

        Transform panel = transform;
        Transform sceneRoot = GameManagerTB.Instance.currentScene.transform;
        while (panel.parent != null && panel.parent != sceneRoot)
        {
            panel = panel.parent;
        }
        if (panel.parent == null)
        {
            panel = transform;
        }

        GameObject minigame = GameManagerTB.Instance.currentMinigame;
        if (minigame != null && minigame.transform.IsChildOf(panel))
        {
            GameManagerTB.Instance.isMinigameInProgress = false;
            GameManagerTB.Instance.currentMinigame = null;
            if (HomeManager.Instance != null)
            {
                foreach (GameObject tool in HomeManager.Instance.restorationTools)
                {
                    tool.GetComponent<BoxCollider2D>().enabled = true;
                }
            }
        }

        GameObject panelObject = panel.gameObject;
        LeanTween.alphaCanvas(panel.GetComponent<CanvasGroup>(), 0f, 0.25f).setOnComplete(() =>
        {
            Destroy(panelObject);
        });
    }
}
