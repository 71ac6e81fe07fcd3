/*
 * Shows a leaderboard as rows built from a prefab. Picking a mode refreshes the mode buttons,
 * clears the existing rows and asks SteamLeaderboards for the board named "leaderboard" plus the
 * mode number. When SteamLeaderboards raises its download-done event, the handler rebuilds the
 * rows from its current user data list. The handler is subscribed only while this component is
 * enabled, so downloads that finish while it is disabled change nothing here.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class LeaderboardUI : MonoBehaviour
{
    [SerializeField] private GameObject userInfoPrefab;
    [SerializeField] private Transform userInfoParentObject;

    [SerializeField] private List<UpdateLeaderboardButton> updateLeaderboardButtonList;

    private void OnEnable()
    {
        // Subscribing comes before the request made in UpdateLeaderboard below, so the done event
        // for that request is handled.
        SteamLeaderboards.instance.OnLeaderboardDownloadDone += SteamLeaderboards_OnLeaderboardDownloadDone;
        // Each enable opens mode 2, which requests the board "leaderboard2".
        UpdateLeaderboard(2);
    }

    private void OnDisable()
    {
        SteamLeaderboards.instance.OnLeaderboardDownloadDone -= SteamLeaderboards_OnLeaderboardDownloadDone;
    }

    public void UpdateLeaderboard(int modeId)
    {
        foreach (UpdateLeaderboardButton updateLeaderboardButton in updateLeaderboardButtonList)
        {
            updateLeaderboardButton.UpdateButton(modeId);
        }
        // Old rows are removed as soon as the mode changes, so the previous mode's entries don't
        // stay visible while the new download is pending.
        foreach (UserInfoUI userInfoUI in GetComponentsInChildren<UserInfoUI>())
        {
            Destroy(userInfoUI.gameObject);
        }
        SteamLeaderboards.instance.UpdateLeaderboard("leaderboard" + modeId.ToString());
    }

    void Update()
    {
        if(Application.isEditor && Input.GetKeyDown(KeyCode.T)){
            // Editor-only test key that posts a score of 700 to "leaderboard0".
            SteamLeaderboards.instance.UpdateScore(700, "leaderboard" + 0.ToString());
        }
    }
    private void SteamLeaderboards_OnLeaderboardDownloadDone(object sender, System.EventArgs e)
    {
        // Existing rows under this object are collected and removed before new ones are built, so
        // repeated done events don't stack duplicate rows.
        UserInfoUI[] userInfoUIArray = GetComponentsInChildren<UserInfoUI>();
        List<UserData> userDataList = SteamLeaderboards.instance.GetCurrentUserDataList();

        foreach (UserInfoUI userInfoUI in userInfoUIArray)
        {
            Destroy(userInfoUI.gameObject);
        }
        foreach (UserData userData in userDataList)
        {
            // One row per entry, in the order of SteamLeaderboards' list; an empty list leaves the
            // board blank.
            GameObject userInfoGameObject = Instantiate(userInfoPrefab, userInfoParentObject);
            UserInfoUI userInfoUI = userInfoGameObject.GetComponent<UserInfoUI>();
            userInfoUI.UpdateUserInfoUI(userData);
        }
    }
}
