using UnityEngine;
using Steamworks;

/// <summary>
/// Starts the Steam API once and is kept across scene loads; it makes itself on first use. With no
/// Steam client or no licence SteamAPI.Init() fails, Initialized stays false and nothing else
/// calls into Steam.
/// </summary>
public class SteamManager : MonoBehaviour
{
    private static SteamManager instance;

    private bool m_bInitialized;

    public static SteamManager s_instance
    {
        get
        {
            if (instance == null)
            {
                GameObject steamManager = new GameObject("SteamManager");
                DontDestroyOnLoad(steamManager);
                instance = steamManager.AddComponent<SteamManager>();
            }
            return instance;
        }
    }

    public static bool Initialized
    {
        get { return s_instance.m_bInitialized; }
    }

    private void Awake()
    {
        instance = this;
        m_bInitialized = SteamAPI.Init();
        if (!m_bInitialized)
        {
            Debug.LogWarning("[Steamworks.NET] SteamAPI.Init() failed: Steam is not running or the game is not owned.");
        }
    }

    /// <summary>
    /// The game's language index for Steam's game language, in LocalizationSuffixManager's order.
    /// English (0) without Steam or for a language the game lacks.
    /// </summary>
    public int GetLanguageIndex()
    {
        if (!m_bInitialized)
        {
            return 0;
        }
        switch (SteamApps.GetCurrentGameLanguage())
        {
            case "german": return 1;
            case "spanish": case "latam": return 2;
            case "french": return 3;
            case "schinese": return 4;
            case "tchinese": return 5;
            case "japanese": return 6;
            case "koreana": return 7;
            case "turkish": return 8;
            case "portuguese": case "brazilian": return 9;
            case "russian": return 10;
            case "polish": return 11;
            case "italian": return 12;
            default: return 0;
        }
    }
}
