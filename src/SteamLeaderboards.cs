/*
 * Wraps Steam leaderboards in one instance that persists across scenes. Init or UpdateLeaderboard
 * asks Steam to find or create a board, and the find result stores its handle and ready flag.
 * UpdateLeaderboard's path then downloads global entries into a shared UserData list, builds
 * avatar sprites from Steam image data, and raises OnLeaderboardDownloadDone. Scores upload to
 * whichever board the last find stored. Every result arrives as a CallResult delegate, which runs
 * only when Update pumps SteamAPI.RunCallbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Steamworks;

public class SteamLeaderboards : MonoBehaviour
{
    public static SteamLeaderboards instance { get; private set; }

    /// <summary>
    /// Keep-best: Steam keeps a new score only if it beats the stored one under the board's sort.
    /// Init creates boards as descending, so a higher score wins on a board made here.
    /// </summary>
    private const ELeaderboardUploadScoreMethod s_leaderboardMethod = Steamworks.ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest;
    /// <summary>
    /// Handle from the latest find result; it is stored even when the find failed.
    /// </summary>
    private SteamLeaderboard_t s_currentLeaderboard;

    /// <summary>
    /// True only after a find result with no failure and a found board. UpdateScore refuses to
    /// upload without it.
    /// </summary>
    private bool s_initialized = false;
    private List<UserData> currentUserDataList;

    /// <summary>
    /// Collects scaled frame time between callback pumps.
    /// </summary>
    private float steamCallbackTimer;
    private const float steamCallbackInterval = 1.0f;



    public event EventHandler OnLeaderboardDownloadDone;
    /// <summary>
    /// Both Init overloads set their find request on this same object.
    /// </summary>
    CallResult<LeaderboardFindResult_t> m_findResult = new CallResult<LeaderboardFindResult_t>();
    CallResult<LeaderboardScoreUploaded_t> m_uploadResult = new CallResult<LeaderboardScoreUploaded_t>();
    CallResult<LeaderboardScoresDownloaded_t> m_downloadResult = new CallResult<LeaderboardScoresDownloaded_t>();

    private void Awake()
    {
        // A second instance removes only this component and leaves its GameObject; the first
        // instance stays.
        if (instance != null)
        {
            Destroy(this);
            return;
        }

        instance = this;

        DontDestroyOnLoad(this.gameObject);

        currentUserDataList = new List<UserData>();

    }
    private void Update()
    {
        HandleSteamAPICallback();
    }

    void HandleSteamAPICallback()
    {
        // Increment the timer
        steamCallbackTimer += Time.deltaTime;

        // Check if the interval has passed
        if (steamCallbackTimer >= steamCallbackInterval)
        {
            // Resetting to 0 drops any overshoot, so 1.03 becomes 0. Time.deltaTime is scaled, so
            // at timeScale 2 callbacks run every half real second, and at 0 they wait until time
            // resumes.
            steamCallbackTimer = 0f; // Reset the timer
            SteamAPI.RunCallbacks(); // Execute the callback
        }
    }

    //initialize with callback
    public void Init(string leaderboardName, CallResult<LeaderboardFindResult_t>.APIDispatchDelegate callback)
    {
        // FindOrCreate applies these settings only when it creates a new board.
        SteamAPICall_t findLeaderboard = SteamUserStats.FindOrCreateLeaderboard(leaderboardName,
                ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending,  // Sort method - pick what suits your game
                ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric);   // Display type - time, score, etc.

        // The callback decides what follows; UpdateLeaderboard passes OnUpdateLeaderboard so that
        // a download comes next.
        m_findResult.Set(findLeaderboard, callback);
    }

    //initialize for default callback
    public void Init(string leaderboardName)
    {
        SteamAPICall_t findLeaderboard = SteamUserStats.FindOrCreateLeaderboard(leaderboardName,
                ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending,  // Sort method - pick what suits your game
                ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric);   // Display type - time, score, etc.

        // The default path records only the handle and ready flag, with no download.
        m_findResult.Set(findLeaderboard, OnLeaderboardFindResult);
    }

    public void UpdateScore(int score, string leaderboardName)
    {
        // A find result that found the board must have arrived first, through Init or
        // UpdateLeaderboard.
        if (!s_initialized)
        {
            Debug.Log("Can't upload to the leaderboard because isn't loadded yet");
            return;
        }

        Debug.Log("uploading score(" + score + ") to steam leaderboard(" + leaderboardName + ")");

        // leaderboardName is only logged. The upload goes to the most recently found board and
        // carries no detail data.
        SteamAPICall_t hSteamAPICall = SteamUserStats.UploadLeaderboardScore(s_currentLeaderboard, s_leaderboardMethod, score, null, 0);
        m_uploadResult.Set(hSteamAPICall, OnLeaderboardUploadResult);
    }

    public void UpdateLeaderboard(string leaderboardName)
    {

        Init(leaderboardName, OnUpdateLeaderboard);
    }

    private void OnUpdateLeaderboard(LeaderboardFindResult_t pCallback, bool failure)
    {
        Debug.Log("STEAM LEADERBOARDS: Found - " + pCallback.m_bLeaderboardFound + " leaderboardID - " + pCallback.m_hSteamLeaderboard.m_SteamLeaderboard);
        s_currentLeaderboard = pCallback.m_hSteamLeaderboard;
        // The ready flag and the download are decided separately, so a nonzero handle still
        // triggers a download while the flag is false.
        s_initialized = !failure && pCallback.m_bLeaderboardFound != 0;
        if (s_currentLeaderboard.m_SteamLeaderboard != 0)
        {
            // Asks for global ranks 0 to 100 of the board.
            SteamAPICall_t handle = SteamUserStats.DownloadLeaderboardEntries(s_currentLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 0, 100);
            m_downloadResult.Set(handle, OnLeaderboardDownloadResult);
        }
        else
        {
            Debug.LogError("Leaderboard id invalid.");
        }
    }

    private void OnLeaderboardDownloadResult(LeaderboardScoresDownloaded_t pCallback, bool failure)
    {
        if (failure)
        {
            Debug.Log("Download Leaderboard Failed");
            return;
        }
        Debug.Log("downloading leaderboard");

        // The list is emptied and refilled, not merged. GetCurrentUserDataList hands out this same
        // object, so callers see the change. The old rows' avatars go with them.
        foreach (UserData oldUserData in currentUserDataList)
        {
            if (oldUserData.avatar != null)
            {
                Destroy(oldUserData.avatar.texture);
                Destroy(oldUserData.avatar);
            }
        }
        currentUserDataList.Clear();

        for (int i = 0; i < pCallback.m_cEntryCount; i++)
        {
            // Rows are read by index from the downloaded-entries handle, with no detail data; the
            // avatar may be null.
            SteamUserStats.GetDownloadedLeaderboardEntry(pCallback.m_hSteamLeaderboardEntries, i, out LeaderboardEntry_t entry, null, 0);
            int rank = entry.m_nGlobalRank;
            string userName = SteamFriends.GetFriendPersonaName(entry.m_steamIDUser);
            int score = entry.m_nScore;
            Sprite avatar = GetSteamAvatarAsSprite(entry.m_steamIDUser);

            UserData userdata = new UserData(userName, rank, score, avatar);

            currentUserDataList.Add(userdata);


            Debug.Log($"Rank: {userdata.rank}, Username: {userdata.userName}, Score: {userdata.score}");
        }

        // Raised only after the list is rebuilt. A failed download returns earlier without raising
        // it and leaves the old list in place.
        OnLeaderboardDownloadDone?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// The default find callback records the handle and ready flag only.
    /// </summary>
    private void OnLeaderboardFindResult(LeaderboardFindResult_t pCallback, bool failure)
    {
        Debug.Log("STEAM LEADERBOARDS: Found - " + pCallback.m_bLeaderboardFound + " leaderboardID - " + pCallback.m_hSteamLeaderboard.m_SteamLeaderboard);
        s_currentLeaderboard = pCallback.m_hSteamLeaderboard;
        s_initialized = !failure && pCallback.m_bLeaderboardFound != 0;
    }

    private void OnLeaderboardUploadResult(LeaderboardScoreUploaded_t pCallback, bool failure)
    {
        Debug.Log("STEAM LEADERBOARDS: failure - " + failure + " Completed - " + pCallback.m_bSuccess + " NewScore: " + pCallback.m_nGlobalRankNew + " Score " + pCallback.m_nScore + " HasChanged - " + pCallback.m_bScoreChanged);
    }

    /// <summary>
    /// Even copied UserData values keep the avatar Sprite that the next download destroys, so
    /// callers should not hold rows across downloads.
    /// </summary>
    public List<UserData> GetCurrentUserDataList()
    {
        return currentUserDataList;
    }

    private Sprite GetSteamAvatarAsSprite(CSteamID steamID)
    {
        int avatarHandle = SteamFriends.GetMediumFriendAvatar(steamID);
        // A handle of -1 gives a null avatar without logging.
        if (avatarHandle == -1)
        {
            return null;
        }

        // Try to get the image size
        if (!SteamUtils.GetImageSize(avatarHandle, out uint width, out uint height))
        {
            Debug.LogError("Couldn't get image size");
            return null;
        }

        // Create a Texture2D
        Texture2D avatarTexture = new Texture2D((int)width, (int)height, TextureFormat.RGBA32, false);
        // A 64 by 64 avatar needs 64 * 64 * 4 = 16384 bytes.
        byte[] imageData = new byte[width * height * 4]; // 4 bytes per pixel (RGBA)

        // Get the avatar image data (RGBA format)
        if (SteamUtils.GetImageRGBA(avatarHandle, imageData, (int)(width * height * 4)))
        {
            // Steam gives the rows top first; Unity loads raw data bottom row first.
            byte[] flippedData = new byte[imageData.Length];
            // Source row r lands at row height - 1 - r. With height 64, rowLength is 256 and row 0
            // goes to byte offset 63 * 256 = 16128.
            int rowLength = (int)width * 4;
            for (int row = 0; row < height; row++)
            {
                Array.Copy(imageData, row * rowLength, flippedData, ((int)height - 1 - row) * rowLength, rowLength);
            }
            avatarTexture.LoadRawTextureData(flippedData);
            // Apply uploads the pixels; the sprite covers the whole texture with a centred pivot.
            avatarTexture.Apply();

            // Create and return the Sprite
            return Sprite.Create(avatarTexture, new Rect(0, 0, avatarTexture.width, avatarTexture.height), new Vector2(0.5f, 0.5f));
        }
        else
        {
            Debug.LogError("Couldn't get image");
            // The texture is freed here because no sprite will own it. A texture that succeeds is
            // destroyed later with its sprite in the download handler.
            Destroy(avatarTexture);
        }

        return null;
        
    }
}

/// <summary>
/// One leaderboard row as handed to callers: rank and score come straight from the Steam entry, and
/// the avatar may be null.
/// </summary>
public struct UserData
{
    public string userName;
    public int rank;
    public int score;
    public Sprite avatar;
    public UserData(string userName, int rank, int score, Sprite avatar)
    {
        this.userName = userName;
        this.rank = rank;
        this.score = score;
        this.avatar = avatar;
    }
}
