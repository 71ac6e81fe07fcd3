using UnityEngine;

/// <summary>
/// The game's two save files, both in Application.persistentDataPath: PlayerPrefs holds the
/// settings (Prefs.json) and Game the progress (Game.json). It makes itself on first use and is
/// kept across scene loads, so it exists before any scene object reads it.
/// </summary>
public class Save : MonoBehaviour
{
    private static Save _instance;

    public static Save instance
    {
        get
        {
            // Unity's null rule: a destroyed Save counts as missing and is made again.
            if (_instance == null)
            {
                GameObject saveObject = new GameObject("Save");
                DontDestroyOnLoad(saveObject);
                _instance = saveObject.AddComponent<Save>();
            }
            return _instance;
        }
    }

    public PlayerPrefsData PlayerPrefs { get; private set; }
    public GameDataTB Game { get; private set; }

    /// <summary>
    /// The main menu shows Continue only while this file exists.
    /// </summary>
    public string savePathGame { get; private set; }

    private void Awake()
    {
        _instance = this;
        savePathGame = Application.persistentDataPath + "/Game.json";
        PlayerPrefs = new PlayerPrefsData(Application.persistentDataPath + "/Prefs.json");
        // Loads the file at once; BeachManager.SaveData fills it and writes it back each new day.
        Game = new GameDataTB(savePathGame);
    }

    /// <summary>
    /// Deletes the game save and starts a blank one in memory. The settings are kept.
    /// </summary>
    public void CurrentGameReset()
    {
        Game.Reset();
        Game = new GameDataTB(savePathGame);
    }
}
