using UnityEngine;

/// <summary>
/// Menu and button sounds, each an AudioSource on a child named after the sound ("ButtonHovered",
/// "ButtonClicked", "ScreenChange").
/// </summary>
public class UIAudioManager : MonoBehaviour
{
    public static UIAudioManager instance { get; private set; }

    private void Awake()
    {
        instance = this;
    }

    public void Play(string soundName)
    {
        Transform sound = transform.Find(soundName);
        if (sound == null)
        {
            Debug.LogWarning("UIAudioManager has no sound named " + soundName);
            return;
        }
        sound.GetComponent<AudioSource>().Play();
    }
}
