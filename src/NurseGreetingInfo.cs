/*
 * Shows a localized nurse line that can be closed only after skipDuration seconds, while
 * timerImage drains from full to empty. Fades use unscaled time, but the skip timer advances with
 * scaled Time.deltaTime.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class NurseGreetingInfo : MonoBehaviour
{
    public NurseLine nurseLine;
    public TMP_Text nurseLineText;
    public float skipDuration = 2f;
    public bool canClose;
    public Image timerImage;
    public float skipTimer;

    void Start()
    {
        FadeIn();
        string nurseLineLocalized = (string)nurseLine.GetType().GetField("Text" + LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(nurseLine);
        // Unlike the list rows, this replacement adds a space after "!".
        nurseLineText.text = nurseLineLocalized.Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
    }

    void Update()
    {
        // Stops counting once the timer reaches the duration, so canClose stays set from then on.
        if (skipTimer < skipDuration)
        {
            skipTimer += Time.deltaTime;
            // With a duration of 2 and a timer of 0.5, fill is 0.75. At 2 or more the fill is
            // exactly 0, which CheckIfCanSkip needs in order to set canClose.
            timerImage.GetComponent<Image>().fillAmount = 1f - Mathf.Clamp01(skipTimer / skipDuration);
            CheckIfCanSkip();
        }
    }

    void CheckIfCanSkip()
    {
        if (timerImage.GetComponent<Image>().fillAmount == 0)
        {
            canClose = true;
        }
    }

    /// <summary>
    /// Enabling the panel again fades it in again.
    /// </summary>
    private void OnEnable()
    {
        FadeIn();
    }

    /// <summary>
    /// Calls made before canClose is set are ignored.
    /// </summary>
    public void FadeAndDestroyObject()
    {
        if (canClose)
        {
            LeanTween.alphaCanvas(GetComponent<CanvasGroup>(), 0f, 0.25f).setIgnoreTimeScale(true).setOnComplete(() => { Destroy(gameObject); });
        }
    }

    public void FadeIn()
    {
        LeanTween.alphaCanvas(GetComponent<CanvasGroup>(), 1f, 0.25f).setIgnoreTimeScale(true);
    }
}
