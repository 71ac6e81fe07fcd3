using UnityEngine;

/// <summary>
/// The journal. OpenJournal shows its panel.
/// </summary>
public class Journal : MonoBehaviour
{
    public static Journal Instance;

    public GameObject journalPanel;

    private void Awake()
    {
        Instance = this;
    }

    public void OpenJournal()
    {
        journalPanel.SetActive(true);
    }
}
