/*
 * Confirms a new game: it plays a click sound, disables the button so repeat clicks do nothing,
 * and starts the game once the grandparent panel has faded out.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class NewGameConfirmButton : MonoBehaviour
{
    public void StartNewGame()
    {
        GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("ClickGeneral").GetComponent<AudioSource>());
        GetComponent<Button>().interactable = false;
        LeanTween.alphaCanvas(transform.parent.parent.GetComponent<CanvasGroup>(), 0f, 0.25f).setOnComplete(() => { Menu.instance.NewGame(); });
    }
}
