/*
 * Sets this object's Image sprite from the saved language index, falling back to the Steam
 * language index. Values 4, 5, 6 and 7 pick the Chinese simplified, Chinese traditional, Japanese
 * and Korean sprites. Any other value picks an English sprite. ChangeSprite is public, so it can
 * be called again after the language changes.
 */
using UnityEngine;
using UnityEngine.UI;


public class LogoLocalizer : MonoBehaviour
{
    public Sprite logo_eng;
    public Sprite logo_eng_demo;
    public Sprite logo_zh_simplified;
    public Sprite logo_zh_trad;
    public Sprite logo_jp;
    public Sprite logo_kr;

    // Start is called before the first frame update
    void Start()
    {
        ChangeSprite();
    }

    public void ChangeSprite()
    {
        int lang = Save.instance.PlayerPrefs.GetInt("Language", SteamManager.s_instance.GetLanguageIndex());
        if (lang == 4)
            GetComponent<Image>().sprite = logo_zh_simplified;
        else if (lang == 5)
            GetComponent<Image>().sprite = logo_zh_trad;
        else if (lang == 6)
            GetComponent<Image>().sprite = logo_jp;
        else if (lang == 7)
            GetComponent<Image>().sprite = logo_kr;
        else // English/Other
        {
            // Any version string containing "demo" gets the demo logo; the match is
            // case-sensitive, so "Demo" would not match.
            if (Application.version.Contains("demo"))
                GetComponent<Image>().sprite = logo_eng_demo;
            else
                GetComponent<Image>().sprite = logo_eng;
        }
    }
}
