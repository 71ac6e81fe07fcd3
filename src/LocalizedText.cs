/*
 * Translates a TextMeshPro label through LocalizationManager, using the label's own text at Start
 * as the key. After translating, it turns escaped newline forms into <br> tags. It can title-case
 * the result one frame later, clears bold for language indices 4 to 6, and can optionally rebuild
 * the layout. A later enable translates again only when the label still holds the captured key, so
 * text that other code has replaced is left alone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Globalization;
public class LocalizedText : MonoBehaviour
{
    string textToTranslate;
    /// <summary>
    /// Set once in Start and never changed; OnEnable compares the label's current text against it.
    /// </summary>
    string originalTextToTranslate;
    public bool isTitleCase;
    public bool updateLayoutOnChange;

    private void Awake()
    {
    }

    void Start()
    {
        if (GetComponent<TextMeshProUGUI>())
        {
            textToTranslate = GetComponent<TextMeshProUGUI>().text;
            originalTextToTranslate = textToTranslate;
            StartCoroutine(TranslateUI());
        }
    }

    void RepeatStart()
    {
        if (GetComponent<TextMeshProUGUI>())
        {
            StartCoroutine(TranslateUI());
        }
    }

    IEnumerator TranslateUI()
    {
        yield return new WaitForEndOfFrame();

        // Escaped line breaks, written as backslash-n, double-backslash-n or a backslash before a
        // real newline, become <br>, with the longest form matched first; every backslash left
        // after that is removed.
        GetComponent<TextMeshProUGUI>().text = LocalizationManager.instance.Translate(textToTranslate).
            Replace("\\\"", "\"").
            Replace("&#39;", "'").
            Replace("\\\\n", "<br>").
            Replace("\\\n", "<br>").
            Replace("\\n", "<br>").
            Replace("\\", "");
        if(isTitleCase){
            // Runs as its own coroutine one frame end later, so it title-cases the translated text
            // already set above.
            StartCoroutine(MakeTitleCase());
        }
        int langVal = Save.instance.PlayerPrefs.GetInt("Language", SteamManager.s_instance.GetLanguageIndex());
        if (langVal == 4 || langVal == 5 || langVal == 6)
            {
            if (GetComponent<TextMeshProUGUI>().fontStyle.HasFlag(FontStyles.Bold))
                GetComponent<TextMeshProUGUI>().fontStyle ^= FontStyles.Bold;
        }

        if (updateLayoutOnChange)
        {
            // The rebuild waits one more frame end so TextMeshPro has applied the new text before
            // sizes are measured; the label is rebuilt first, then its parent.
            yield return new WaitForEndOfFrame();
            LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
            LayoutRebuilder.ForceRebuildLayoutImmediate(transform.parent.gameObject.GetComponent<RectTransform>());
        }
        yield break;
        
    }
    IEnumerator MakeTitleCase()
    {
        yield return new WaitForEndOfFrame();
        GetComponent<TextMeshProUGUI>().text = TitleCase(GetComponent<TextMeshProUGUI>().text);
    }

    // 'this is my title' -> 'This Is My Title'
    string TitleCase(string str)
    {
        TextInfo TI = new CultureInfo("en-US", false).TextInfo;
        // Lowercasing first is needed because ToTitleCase leaves all-caps words unchanged; with
        // en-US rules "HELLO world" becomes "Hello World".
        str = TI.ToTitleCase(str.ToLower());

        return str;
    }

    public void OnEnable()
    {
        if (GetComponent<TextMeshProUGUI>())
        {
            textToTranslate = GetComponent<TextMeshProUGUI>().text;
            // On the first activation OnEnable runs before Start while the original is still null,
            // so this check fails and Start does the first translation.
            if (textToTranslate != null && textToTranslate == originalTextToTranslate)
                RepeatStart();
        }
    }

    public bool localize = true;
}
