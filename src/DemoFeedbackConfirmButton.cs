/*
 * Opens the feedback form in the browser, destroys the prompt's grandparent panel and quits the
 * application.
 */
using UnityEngine;
using UnityEngine.UI;

public class DemoFeedbackConfirmButton : MonoBehaviour
{
    public void OpenFeedbackForm()
    {
        Application.OpenURL("https://feedback.example/demo-survey");
        Destroy(transform.parent.parent.gameObject);
        Application.Quit();
    }
}
