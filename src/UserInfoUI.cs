using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One leaderboard row: rank, name, score and avatar (kept as is when the user has none).
/// </summary>
public class UserInfoUI : MonoBehaviour
{
    public TMP_Text rankText;
    public TMP_Text userNameText;
    public TMP_Text scoreText;
    public Image avatarImage;

    public void UpdateUserInfoUI(UserData userData)
    {
        rankText.text = userData.rank.ToString();
        userNameText.text = userData.userName;
        scoreText.text = userData.score.ToString();
        if (userData.avatar != null)
        {
            avatarImage.sprite = userData.avatar;
        }
    }
}
