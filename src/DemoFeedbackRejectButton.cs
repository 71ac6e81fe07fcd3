/*
 * Destroys the prompt's grandparent panel and quits the application.
 */
using UnityEngine;
using UnityEngine.UI;

public class DemoFeedbackRejectButton : MonoBehaviour
{
    public void QuitOnReject()
    {
        Destroy(transform.parent.parent.gameObject);
        Application.Quit();
    }
}
