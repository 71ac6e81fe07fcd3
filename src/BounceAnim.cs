/*
 * Fades the CanvasGroup in over 0.25 s, then pulses the scale to 1.25 and back endlessly.
 */
using UnityEngine;

public class BounceAnim : MonoBehaviour
{
    void Start()
    {
        LeanTween.alphaCanvas(GetComponent<CanvasGroup>(), 1f, 0.25f).setOnComplete(() =>
        {
            LeanTween.scale(gameObject, Vector3.one * 1.25f, 0.35f).setEase(LeanTweenType.easeInOutSine).setLoopPingPong();
        });
    }
}
