/*
 * Plays a random clip from Clips on this object's AudioSource at random intervals between MinTime
 * and MaxTime seconds, forever.
 */
using Random = UnityEngine.Random;

public class RandAudioPlayer : UnityEngine.MonoBehaviour {
    public float MinTime;
    public float MaxTime;
    public UnityEngine.AudioClip[] Clips;
    private UnityEngine.AudioSource source;

    // Use this for initialization
    private void Start()
    {
        source = GetComponent<UnityEngine.AudioSource>();
        // Invoke calls the method by name, so renaming PlayAudio silently stops playback.
        Invoke("PlayAudio", Random.Range(MinTime, MaxTime));
    }

    private void PlayAudio()
    {
        source.clip = Clips[Random.Range(0, Clips.Length)];
        source.Play();
        // Each play schedules the next one, which keeps the loop going until the object is
        // disabled or destroyed.
        Invoke("PlayAudio", Random.Range(MinTime, MaxTime));
    }
}
