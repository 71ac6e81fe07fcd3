/*
 * Each public method opens one fixed store page in the Steam overlay's web view; they take no
 * arguments, so they can be used as UI click handlers.
 */
using UnityEngine;
using Steamworks;

public class CrossPromo : MonoBehaviour
{
    public void OpenCozy()
    {
        SteamFriends.ActivateGameOverlayToWebPage("https://store.example/app/cozy/?utm_source=crosspromo");
    }


    public void OpenWitchy()
    {
        SteamFriends.ActivateGameOverlayToWebPage("https://store.example/app/witchy/?utm_source=crosspromo");
    }

    public void OpenVending()
    {
        SteamFriends.ActivateGameOverlayToWebPage("https://store.example/app/vending/?utm_source=crosspromo");
    }
}
