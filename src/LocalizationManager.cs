using System.Reflection;
using UnityEngine;

/// <summary>
/// Translates UI texts through a text table: the row whose Text is the English text, read in the
/// column "Text" plus the current language's suffix. The language is the saved "Language"
/// setting, or Steam's language when none is saved. A text with no row or no translation stays as
/// it is.
/// </summary>
public class LocalizationManager : MonoBehaviour
{
    public static LocalizationManager instance { get; private set; }

    public IngameTextList ingameTexts;

    private LocalizationSuffixManager localizationSuffixManager;

    private void Awake()
    {
        instance = this;
        localizationSuffixManager = GetComponent<LocalizationSuffixManager>();
        if (localizationSuffixManager == null)
            localizationSuffixManager = gameObject.AddComponent<LocalizationSuffixManager>();
    }

    public string Translate(string text)
    {
        return Localize(text, text);
    }

    /// <summary>
    /// For a ScriptableObject's text: description is the English text, and descriptionLocale the
    /// key of its row in the table (the row's Text); with an empty key the English text is the key.
    /// </summary>
    public string TranslateSO(string description, string descriptionLocale)
    {
        return Localize(string.IsNullOrEmpty(descriptionLocale) ? description : descriptionLocale, description);
    }

    private string Localize(string key, string english)
    {
        int language = Save.instance.PlayerPrefs.GetInt("Language", SteamManager.s_instance.GetLanguageIndex());
        string suffix = localizationSuffixManager.AddSuffixForLocalization(language);
        if (suffix == "" || ingameTexts == null || ingameTexts.ingameTexts == null)
            return english;

        IngameText row = ingameTexts.GetIngameTextByText(key);
        FieldInfo field = typeof(IngameText).GetField("Text" + suffix);
        string translation = row != null && field != null ? (string)field.GetValue(row) : null;
        return string.IsNullOrEmpty(translation) ? english : translation;
    }
}
