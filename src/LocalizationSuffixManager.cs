/*
 * Maps a language index to the suffix that callers append to field names when reading localized
 * text by reflection, for example "Message" plus "_G" gives Message_G.
 */
using UnityEngine;

/// <summary>
/// Localization suffix manager.
/// </summary>
public class LocalizationSuffixManager : MonoBehaviour
{
    /// <summary>
    /// Singleton <see cref="LocalizationSuffixManager"/>.
    /// </summary>
    public static LocalizationSuffixManager Instance;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Adds the suffix for localization value depending on language index.
    /// </summary>
    /// <returns>The suffix for localization.</returns>
    /// <param name="languageIndex">Language index.</param>
    public string AddSuffixForLocalization(int languageIndex)
    {
        // Index 0 adds nothing, so the plain field such as Name is read; indices 1 to 12 each add
        // their own suffix.
        if (languageIndex == 0)
        {
            return "";
        }
        else if (languageIndex == 1)
        {
            return "_G";
        }
        else if (languageIndex == 2)
        {
            return "_S";
        }
        else if (languageIndex == 3)
        {
            return "_F";
        }
        else if (languageIndex == 4)
        {
            return "_SC";
        }
        else if (languageIndex == 5)
        {
            return "_TC";
        }
        else if (languageIndex == 6)
        {
            return "_J";
        }
        else if (languageIndex == 7)
        {
            return "_K";
        }
        else if (languageIndex == 8)
        {
            return "_TR";
        }
        else if (languageIndex == 9)
        {
            return "_P";
        }
        else if (languageIndex == 10)
        {
            return "_R";
        }
        else if (languageIndex == 11)
        {
            return "_PL";
        }
        else if (languageIndex == 12)
        {
            return "_IT";
        }
        else
        {
            // Any other index, negative ones included, logs a message and returns "*", which
            // callers append like any other suffix.
            Debug.Log("Not a valid language index.");
            return "*";
        }
    }
}
