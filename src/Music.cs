/*
 * Plays background music at the saved master volume multiplied by the saved track volume, after a
 * delay in seconds, and can first pick a random clip from tracks. OnAudioSettingsChanged reads
 * both settings again so volume changes apply while the music is playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = System.Random;

public class Music : MonoBehaviour
{
    public static Music Instance;   // A static reference to the MusicPlayer
                                    // instance so other scripts can access it.

    public AudioSource source;
    [HideInInspector] public int musicStartDelay;
    public bool isRandom;
    public AudioClip[] tracks;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        float masterVolume = Save.instance.PlayerPrefs.GetFloat("MasterVolume", 1f);
        float trackVolume = Save.instance.PlayerPrefs.GetFloat("TrackVolume", 0.5f);
        while (masterVolume > 1) masterVolume /= 10;
        while (trackVolume > 1) trackVolume /= 10;

        if (isRandom)
        {
            // System.Random.Next excludes the upper bound, so the index ranges from 0 to
            // tracks.Length - 1.
            int random = new Random().Next(0, tracks.Length);
            source.clip = tracks[random];
        }
        // The product gives a volume between 0 and 1, e.g. the defaults 1 and 0.5 give 0.5.
        source.volume = masterVolume * trackVolume;
        StartCoroutine(PlayMusic());
    }

    public IEnumerator PlayMusic()
    {
        // musicStartDelay is a whole number of seconds and is hidden in the Inspector, so other
        // code sets it before Start.
        yield return new WaitForSeconds(musicStartDelay);
        source.Play();
    }

    public void OnAudioSettingsChanged()
    {
        float masterVolume = Save.instance.PlayerPrefs.GetFloat("MasterVolume", 1f);
        float trackVolume = Save.instance.PlayerPrefs.GetFloat("TrackVolume", 0.5f);
        while (masterVolume > 1) masterVolume /= 10;

        while (trackVolume > 1) trackVolume /= 10;
        source.volume = masterVolume * trackVolume;
    }
}
