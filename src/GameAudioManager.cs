/*
 * Plays sound effects by cloning the given AudioSource, so clips can overlap, and schedules each
 * clone for destruction. Sources whose names start with "AUDIOTODISABLE" are skipped while the
 * saved "AutismFilter" setting is 1. The static instance is whichever manager ran Awake last.
 */
using UnityEngine;

public class GameAudioManager : MonoBehaviour
{
    public static GameAudioManager instance { get; private set; }

    private void Awake()
    {
        instance = this;
    }

    public void Play(AudioSource audioSource)
    {
        if (audioSource.name.StartsWith("AUDIOTODISABLE") && isAutismFilterOn())
        {
            Debug.Log("Not playing this");
            return;
        }

        // A fresh clone for each call lets the same sound overlap itself instead of restarting.
        AudioSource currentAudioSource = Instantiate(audioSource);
        currentAudioSource.Play();

        // Clones named with these prefixes are destroyed after 2 seconds and all others after 10,
        // which cuts off any clip longer than that.
        if (audioSource.name.StartsWith("HairDryerStopWorking") || audioSource.name.StartsWith("DIYTeyze"))
        {
            Destroy(currentAudioSource.gameObject, 2f);
        }
        else
        {
            Destroy(currentAudioSource.gameObject, 10f);
        }
    }

    public void Play(AudioSource audioSource, float pitch)
    {
        if (audioSource.name.StartsWith("AUDIOTODISABLE") && isAutismFilterOn())
        {
            Debug.Log("Not playing this");
            return;
        }

        AudioSource currentAudioSource = Instantiate(audioSource);
        // The pitch is an offset added to the source's own pitch, e.g. 1 + 0.2 plays at 1.2.
        currentAudioSource.pitch += pitch;
        currentAudioSource.Play();

        Destroy(currentAudioSource.gameObject, 10f);
    }

    /// <summary>
    /// Any stored value other than 1, including the default 0, counts as off.
    /// </summary>
    public bool isAutismFilterOn() {
        if(Save.instance.PlayerPrefs.GetInt("AutismFilter", 0) == 1) {
            return true;
        } else {
            return false;
        }
    }
}
