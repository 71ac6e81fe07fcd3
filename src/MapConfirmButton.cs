/*
 * Plays the click sound, then moves from the current scene to the scene parent named by the
 * parent's NewDayWarningPanel.destination, and flags that play is proceeding to the next day.
 */
using UnityEngine;

public class MapConfirmButton : MonoBehaviour
{
    public void Confirm()
    {
        GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("ClickGeneral").GetComponent<AudioSource>());
        // Destination strings are compared exactly against four values. Any other value causes no
        // transition, but isProceedingToNextDay is still set at the end.
        if (transform.parent.GetComponent<NewDayWarningPanel>().destination == "Beach")
        {
            GameManagerTB.Instance.SceneTransition(GameManagerTB.Instance.currentScene, GameManagerTB.Instance.beachParent);
        }
        else if (transform.parent.GetComponent<NewDayWarningPanel>().destination == "Island1")
        {
            GameManagerTB.Instance.SceneTransition(GameManagerTB.Instance.currentScene, GameManagerTB.Instance.island1Parent);
        }
        else if (transform.parent.GetComponent<NewDayWarningPanel>().destination == "Island2")
        {
            GameManagerTB.Instance.SceneTransition(GameManagerTB.Instance.currentScene, GameManagerTB.Instance.island2Parent);
        }
        else if (transform.parent.GetComponent<NewDayWarningPanel>().destination == "Island3")
        {
            GameManagerTB.Instance.SceneTransition(GameManagerTB.Instance.currentScene, GameManagerTB.Instance.island3Parent);
        }
        GameManagerTB.Instance.isProceedingToNextDay = true;
    }
}
