using UnityEngine;

/// <summary>
/// Keeps the chosen difficulty across scene loads; it starts from the "Difficulty" pref that the
/// menu stores.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController instance;

    public int difficulty;

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        difficulty = PlayerPrefs.GetInt("Difficulty", 0);
    }
}
