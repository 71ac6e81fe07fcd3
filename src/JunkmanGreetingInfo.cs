/*
 * A greeting panel that fades in, shows a localized junkman line with the day's category inserted,
 * and can be dismissed only after a countdown has emptied its timer image.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class JunkmanGreetingInfo : MonoBehaviour
{
    public JunkmanLine junkmanLine;
    public TMP_Text junkmanLineText;

    public bool canClose;
    public Image timerImage;
    public float skipDuration = 2;
    public float skipTimer;

    void Start()
    {
        FadeIn();

        // Reads the Message field for the current language by reflection, then maps "/z" to a
        // comma and full-width punctuation to ASCII, adding a space after the exclamation mark.
        string junkmanLineRaw = (string)junkmanLine.GetType().GetField($"Message{LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)}").GetValue(junkmanLine);
        junkmanLineText.text = junkmanLineRaw.Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
        // Each "$" becomes JunkStoreManager's selectedCategory, so that manager must exist and
        // already have chosen one.
        junkmanLineText.text = junkmanLineText.text.Replace("$", JunkStoreManager.Instance.selectedCategory);
    }

    private void Update()
    {
        if (skipTimer < skipDuration)
        {
            skipTimer += Time.deltaTime;
            // Fill runs from 1 down to 0 over skipDuration; with the default 2 seconds it is 0.75
            // after 0.5 seconds.
            timerImage.GetComponent<Image>().fillAmount = 1f - Mathf.Clamp01(skipTimer / skipDuration);
            CheckIfCanSkip();
        }
    }

    void CheckIfCanSkip()
    {
        // The clamp makes fill exactly 0 once the timer reaches skipDuration, and that is what
        // sets canClose.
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
        // Calls before canClose do nothing; after that the panel fades out over 0.25 seconds,
        // unaffected by time scale, and then destroys itself.
        if (canClose)
        {
            LeanTween.alphaCanvas(GetComponent<CanvasGroup>(), 0, 0.25f).setIgnoreTimeScale(true).setOnComplete(() =>
            {
                Destroy(this.gameObject);
            });
        }
    }

    public void FadeIn()
    {
        LeanTween.alphaCanvas(GetComponent<CanvasGroup>(), 1, 0.25f).setIgnoreTimeScale(true);
    }
}
