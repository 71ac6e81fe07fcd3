/*
 * Keeps a single static music player. It picks a random work track on start, can switch to a
 * random overworld track, and cycles through the work tracks when the radio is clicked. Volume is
 * recomputed from the saved settings at start and whenever those settings change.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public static MusicManager instance { get; private set; }

    public AudioSource player;

    public AudioClip[] overWorldMusics;
    public AudioClip[] workMusics;

    float MasterVolume;
    float musicVolume;
    /// <summary>
    /// Product of master and track volume. It is computed in Start and OnAudioSettingsChanged and
    /// written to player before each Play.
    /// </summary>
    public float volumeForSfx;

    public int currentWorkTrack;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        MasterVolume = Save.instance.PlayerPrefs.GetFloat("MasterVolume", 1);
        musicVolume = Save.instance.PlayerPrefs.GetFloat("TrackVolume", 0.5f);
        // Values above 1 are divided by 10 until they fit, so a saved 50 becomes 5 and then 0.5.
        // Values at or below 1 are kept unchanged.
        while (MasterVolume > 1)
        {
            MasterVolume /= 10;
        }

        while (musicVolume > 1)
        {
            musicVolume /= 10;
        }
        volumeForSfx = MasterVolume * musicVolume;
        playWorkTrack();
    }
    public void OnAudioSettingsChanged()
    {
        MasterVolume = Save.instance.PlayerPrefs.GetFloat("MasterVolume", 1);
        musicVolume = Save.instance.PlayerPrefs.GetFloat("TrackVolume", 0.5f);
        while (MasterVolume > 1)
        {
            MasterVolume /= 10;
        }

        while (musicVolume > 1)
        {
            musicVolume /= 10;
        }
        volumeForSfx = MasterVolume * musicVolume;
        player.volume = volumeForSfx;
    }

    public void playOverWorldTrack()
    {
        AudioClip track = overWorldMusics[Random.Range(0, overWorldMusics.Length)];
        player.clip = track;

        player.volume = volumeForSfx;
        player.Play();
    }

    public void playWorkTrack()
    {
        currentWorkTrack = Random.Range(0, workMusics.Length);
        AudioClip track = workMusics[currentWorkTrack];
        player.clip = track;

        player.volume = volumeForSfx;
        player.Play();
    }

    public void RadioClicked()
    {
        // Steps to the next work track and wraps to index 0 past the end; with three tracks and
        // index 2 playing, a click plays index 0.
        currentWorkTrack++;
        if (currentWorkTrack >= workMusics.Length)
        {
            currentWorkTrack = 0;
        }
        AudioClip track = workMusics[currentWorkTrack];
        player.clip = track;

        player.volume = volumeForSfx;
        player.Play();
    }
}
