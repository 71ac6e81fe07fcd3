/*
 * Starts a new game at once when the continue button is not active in the hierarchy. Otherwise it
 * opens a confirmation panel under MainPanel and fades it in over 0.25 s.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class NewGameButton : MonoBehaviour
{
    public GameObject newGameConfirmationPanel;
    public GameObject continueButton;

    public void OpenNewGameConfirmationPanel()
    {
        if (continueButton.activeInHierarchy == false)
        {
            Menu.instance.NewGame();
        }
        else
        {
            GameObject go = Instantiate(newGameConfirmationPanel, GameObject.Find("MainPanel").transform);
            LeanTween.alphaCanvas(go.GetComponent<CanvasGroup>(), 1f, 0.25f);
        }
    }
}
