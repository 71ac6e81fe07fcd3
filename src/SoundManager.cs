using UnityEngine;

/// <summary>
/// The packing desk's sound effects, played on one source at the MasterVolume × SoundEffects
/// setting.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    public AudioSource sfxSource;
    public AudioClip[] picknDropSfx;
    public AudioClip[] UiSfsx;
    public AudioClip[] toolOnlyOneSfxs;

    private void Awake()
    {
        instance = this;
    }

    public void PlaySound(AudioClip clip)
    {
        if (clip == null)
        {
            return;
        }
        sfxSource.PlayOneShot(clip, GetVolume());
    }

    private static float GetVolume()
    {
        if (Save.instance == null)
        {
            return 1f;
        }
        float master = Save.instance.PlayerPrefs.GetFloat("MasterVolume", 1f);
        float sfx = Save.instance.PlayerPrefs.GetFloat("SoundEffects", 0.5f);
        while (master > 1f)
        {
            master /= 10f;
        }
        while (sfx > 1f)
        {
            sfx /= 10f;
        }
        return master * sfx;
    }
}
