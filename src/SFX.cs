using UnityEngine;

/// <summary>
/// Sits on a sound object of "Audio". It keeps the authored volume of each of the object's
/// AudioSources (sourceDefaultVolumes, in GetComponents order) and plays them at that volume times
/// the MasterVolume and SoundEffects settings. Clones (GameAudioManager.Play) copy the recorded
/// defaults, so the settings are never applied twice.
/// </summary>
public class SFX : MonoBehaviour
{
    public float[] sourceDefaultVolumes;

    private void Awake()
    {
        AudioSource[] sources = GetComponents<AudioSource>();
        if (sourceDefaultVolumes == null || sourceDefaultVolumes.Length != sources.Length)
        {
            sourceDefaultVolumes = new float[sources.Length];
            for (int i = 0; i < sources.Length; i++)
            {
                sourceDefaultVolumes[i] = sources[i].volume;
            }
        }
    }

    private void OnEnable()
    {
        ApplyVolume();
    }

    public void ApplyVolume()
    {
        float multiplier = GetVolumeMultiplier();
        AudioSource[] sources = GetComponents<AudioSource>();
        for (int i = 0; i < sources.Length && i < sourceDefaultVolumes.Length; i++)
        {
            sources[i].volume = sourceDefaultVolumes[i] * multiplier;
        }
    }

    private static float GetVolumeMultiplier()
    {
        if (Save.instance == null)
        {
            return 1f;
        }
        float master = Save.instance.PlayerPrefs.GetFloat("MasterVolume", 1f);
        float sfx = Save.instance.PlayerPrefs.GetFloat("SoundEffects", 0.5f);
        // Stored values above 1 are divided down by tens, as Music and Rake read them.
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
