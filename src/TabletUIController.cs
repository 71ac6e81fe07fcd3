using UnityEngine;

/// <summary>
/// The tablet screen. While it is open it keeps Cancel (Escape) for itself: GameCanvas leaves the
/// key alone and the tablet closes on it. Closing in LateUpdate lets GameCanvas see it open on that
/// frame.
/// </summary>
public class TabletUIController : MonoBehaviour
{
    private void LateUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            gameObject.SetActive(false);
        }
    }
}
