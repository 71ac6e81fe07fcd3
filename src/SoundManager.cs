using UnityEngine;

/// <summary>
/// The packing desk's sound effects, played on one source.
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
        sfxSource.PlayOneShot(clip);
    }
}
