/*
 * Shows one shopkeeper dialogue line in the current language, fades it in, and blocks closing
 * until a countdown ends. Start reads the text by reflection from the field named "Text" plus the
 * language suffix. Update drains timerImage and sets canClose, which FadeAndDestroyObject
 * requires.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class StoreLadyMessageInfo : MonoBehaviour
{
    public StoreLadyLine storeLadyLine;
    public TMP_Text storeLadyLineText;
    public bool canClose;
    public Image timerImage;
    public float skipTimer;
    public float skipDuration = 2f;

    private void Start()
    {
        FadeIn();

        string text = (string)storeLadyLine.GetType().
           GetField("Text" + LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).
           GetValue(storeLadyLine);
        // "/z" becomes a comma, and full-width colon, exclamation, question mark, parentheses and
        // semicolon become ASCII.
        storeLadyLineText.text = text.Replace("/z", ",").Replace("：", ":")
            .Replace("！", "! ").Replace("？", "?")
            .Replace("（", "(").Replace("）", ")").Replace("；", ";");
    }
    private void Update()
    {
        if (skipTimer < skipDuration)
        {
            skipTimer += Time.deltaTime;
            // With the 2 s default, the fill is 0.5 after 1 s and reaches 0 at 2 s, which
            // CheckIfCanSkip turns into canClose.
            timerImage.GetComponent<Image>().fillAmount = 1f - Mathf.Clamp01(skipTimer / skipDuration);
            CheckIfCanSkip();
        }
    }

    private void CheckIfCanSkip()
    {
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
        if (canClose)
        {
            LeanTween.alphaCanvas(GetComponent<CanvasGroup>(), 0f, 0.25f).setIgnoreTimeScale(true).setOnComplete(() =>
            {
                Destroy(gameObject);
            });
        }
    }

    public void FadeIn()
    {
        LeanTween.alphaCanvas(this.GetComponent<CanvasGroup>(), 1f, 0.25f).setIgnoreTimeScale(true);
    }
}
