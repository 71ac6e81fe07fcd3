/*
 * Tells the build type from substrings of the application version. For demo builds it shows a
 * demo-end panel, either after a delay started when the scene starts or at once. The panel also
 * shows QQButton when the saved or Steam language index is 4 or 5. Close destroys whichever of the
 * two panels is still active, and the remaining methods open outside pages.
 */
using Steamworks;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class DemoManager : MonoBehaviour
{
	public static DemoManager instance { get; private set; }

	public GameObject DemoPanel;
    public GameObject CongratulationPanel;
	/// <summary>
	/// Seconds before the demo panel appears: 870 is 14.5 minutes. WaitForSeconds counts scaled
	/// time, so changes to Time.timeScale shorten or stretch the wait.
	/// </summary>
	public int demoTime = 870;
    public GameObject QQButton;
    public GameObject DemoFeedbackPopup;

    private void Start()
	{
		TriggerDemoEnd();
	}
	private void Awake()
	{
		instance = this;
	}
	public bool IsDemo()
	{
		// The substring test is case-sensitive, so an upper-case "Demo" in the version does not
		// count.
		return Application.version.Contains("demo");
	}
	public bool IsEarlyAccess()
	{
		return Application.version.Contains("early-access");
	}
    public bool IsBeta()
    {
        return Application.version.Contains("beta");
    }
    public void TriggerDemoEnd()
	{
		StartCoroutine(LateTriggerDemoEnd());
	}
    public void Wishlist()
    {
        SteamFriends.ActivateGameOverlayToWebPage("https://store.steampowered.com/app/YOUR_APP_ID/Stellar_Settlers/?utm_source=demo");
    }
    public void Discord()
	{
        Application.OpenURL("https://discord.gg/YOUR_INVITE_CODE");
    }
    public void QQ()
    {
        Application.OpenURL("https://qm.qq.com/q/YOUR_GROUP_CODE");
    }
    public void Close()
	{
		if (DemoPanel != null)
		{
			if (DemoPanel.activeSelf)
			{
                // Destroyed rather than hidden, and only while active, so an inactive panel
                // survives Close.
                Destroy(DemoPanel);
            }
        }

        if (CongratulationPanel != null)
        {
            if (CongratulationPanel.activeSelf)
            {
                Destroy(CongratulationPanel);
            }
        }
    }
    public void InstandDemoEnd()
    {
        if (IsDemo())
        {
            DemoPanel.SetActive(true);

            // A saved "Language" value wins. Without one, this falls back to SteamManager's index
            // when an instance exists, and otherwise to 0.
            var langauge = Save.instance.PlayerPrefs.GetInt("Language", SteamManager.s_instance != null ? SteamManager.s_instance.GetLanguageIndex() : 0);
            if (langauge == 4 || langauge == 5)
            {
                QQButton.SetActive(true);
            }
        }
    }
	public IEnumerator LateTriggerDemoEnd()
	{
		// The build check runs only after the delay ends, so a non-demo build waits and then shows
		// nothing.
		yield return new WaitForSeconds(demoTime);

		if (IsDemo())
        {
            DemoPanel.SetActive(true);

            var langauge = Save.instance.PlayerPrefs.GetInt("Language", SteamManager.s_instance != null ? SteamManager.s_instance.GetLanguageIndex() : 0);
            if (langauge == 4 || langauge == 5)
            {
                QQButton.SetActive(true);
            }
        }
    }
	private void Update()
	{

	}
    private void OnApplicationQuit()
    {
    }
}
