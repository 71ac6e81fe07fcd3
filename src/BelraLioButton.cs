/*
 * Opens a community page, chosen by the saved language index, when the attached Button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class BelraLioButton : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Button button = GetComponent<Button>();
        button.onClick.AddListener(OpenPage);
    }

    public void OpenPage()
    {
        int langIndex = 0;
        try
        {
            // The platform language index is only the default when no "Language" key is saved; any
            // exception, or no Save instance, gives 0.
            if (Save.instance != null)
                langIndex = Save.instance.PlayerPrefs.GetInt("Language", SteamManager.s_instance.GetLanguageIndex());
            else
                langIndex = 0;
        }
        catch (System.Exception)
        {
            langIndex = 0;
        }
        // Indices 8 and 4 each get their own page; any other, including 0, gets the default.
        if (langIndex == 8)
            Application.OpenURL("https://chat.example/invite/community-regional");
        else if (langIndex == 4)
            Application.OpenURL("https://groups.example/q/community");
        else
            Application.OpenURL("https://chat.example/invite/community");
    }
}
