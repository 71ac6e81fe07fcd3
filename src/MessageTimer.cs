/*
 * Fades the panel in on Start and on each enable, ignoring time scale. A fill image drains over
 * skipDuration seconds, 2 by default. When it reaches zero canClose is set, and only then does
 * FadeAndDestroyObject fade the panel out and destroy it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageTimer : MonoBehaviour
{
    public bool canClose;
    public Image timerImage;
    public float skipTimer;
    public float skipDuration = 2;

    /// <summary>
    /// On first activation OnEnable runs before Start, so FadeIn is started twice.
    /// </summary>
    void Start()
    {
        FadeIn();
    }

    private void Update()
    {
        if (skipTimer < skipDuration)
        {
            // The countdown uses scaled time, so it stops while the time scale is zero, unlike the
            // fades.
            skipTimer += Time.deltaTime;
            // Example: 0.5 s into a 2 s duration the fill is 1 − 0.25 = 0.75.
            timerImage.GetComponent<Image>().fillAmount = 1 - Mathf.Clamp01(skipTimer / skipDuration);
            CheckIfCanSkip();
        }
    }

    private void CheckIfCanSkip()
    {
        // Clamp01 makes the fill exactly 0 once skipTimer reaches skipDuration, so the equality
        // holds on the final tick.
        if (timerImage.GetComponent<Image>().fillAmount == 0)
        {
            canClose = true;
        }
    }

    private void OnEnable()
    {
        FadeIn();
    }

    public void FadeAndDestroyObject()
    {
        // Calls made before the countdown finishes do nothing.
        if (canClose)
        {
            LeanTween.alphaCanvas(GetComponent<CanvasGroup>(), 0, 0.25f).setIgnoreTimeScale(true).setOnComplete(() =>
            {
                Destroy(gameObject);
            });
        }
    }

    public void FadeIn()
    {
        LeanTween.alphaCanvas(GetComponent<CanvasGroup>(), 1, 0.25f).setIgnoreTimeScale(true);
    }
}
