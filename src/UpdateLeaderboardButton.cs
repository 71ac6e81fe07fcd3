using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One leaderboard mode tab. UpdateButton shows which mode is selected: the selected tab is not
/// clickable.
/// </summary>
public class UpdateLeaderboardButton : MonoBehaviour
{
    public int modeId;

    public void UpdateButton(int selectedModeId)
    {
        GetComponent<Button>().interactable = modeId != selectedModeId;
    }
}
