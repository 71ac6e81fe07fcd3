using UnityEngine;

/// <summary>
/// The journal. OpenJournal shows it.
/// </summary>
public class Journal : MonoBehaviour
{
    public static Journal Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void OpenJournal()
    {
        gameObject.SetActive(true);
    }
}
