using UnityEngine;

/// <summary>
/// Stops game time while the pause menu is open.
/// </summary>
public class PauseManager : MonoBehaviour
{
    public static PauseManager instance { get; private set; }

    public bool Paused { get; private set; }

    private void Awake()
    {
        instance = this;
    }

    public void PauseGame()
    {
        Paused = true;
        Time.timeScale = 0f;
    }

    /// <summary>
    /// Back to normal speed, whatever speed was set before the pause.
    /// </summary>
    public void ContinueGame()
    {
        Paused = false;
        Time.timeScale = 1f;
    }
}
