/*
 * Tweens this piece to its target over 0.2 s per unit of its integer name (name "3" takes 0.6 s),
 * then plays the fish click sound.
 */
using UnityEngine;

public class FishPart : MonoBehaviour
{
    public GameObject target;

    public void MoveToTarget()
    {
        LeanTween.move(gameObject, target.transform.position, 0.2f * int.Parse(transform.name)).setEaseOutBack().setOvershoot(0.3f).setOnComplete(() =>
        {
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("FishClick").GetComponent<AudioSource>(), (transform.GetSiblingIndex() + 1) * 0.5f);
        });
    }
}
