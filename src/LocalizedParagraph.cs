/*
 * Replaces a TextMeshPro label's text with the translated description of the assigned ParagraphSO.
 * The translation runs at the end of the frame after Start and after each enable. Afterwards it
 * rebuilds the label's layout and its parent's layout so they fit the new text. For language
 * indices 4, 5 and 6 it also clears bold styling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class LocalizedParagraph : MonoBehaviour
{
    string defaultText;
    public ParagraphSO paragraph;
    private void Awake()
    {
    }

    void Start()
    {
        if (GetComponent<TextMeshProUGUI>())
        {
            defaultText = GetComponent<TextMeshProUGUI>().text;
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
        // Translation waits until the end of the frame, after the frame's other updates.
        yield return new WaitForEndOfFrame();

        // Escaped quotes become plain quotes, and the entity for an apostrophe becomes an
        // apostrophe.
        GetComponent<TextMeshProUGUI>().text = LocalizationManager.instance.TranslateSO(paragraph.description, paragraph.descriptionLocale).Replace("\\\"", "\"").Replace("&#39;", "'");
        // The saved "Language" preference wins; the Steam language index is used only when no
        // value is saved.
        int langVal = Save.instance.PlayerPrefs.GetInt("Language", SteamManager.s_instance.GetLanguageIndex());
        if (langVal == 4 || langVal == 5 || langVal == 6)
            {
            if (GetComponent<TextMeshProUGUI>().fontStyle.HasFlag(FontStyles.Bold))
                GetComponent<TextMeshProUGUI>().fontStyle ^= FontStyles.Bold;
        }




        yield return new WaitForEndOfFrame();
        // The label is rebuilt first and then its parent, so the parent measures the label's new
        // size.
        LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(transform.parent.gameObject.GetComponent<RectTransform>());

        
    }
    public void OnEnable()
    {
        RepeatStart();
    }

    public bool localize = true;
}
