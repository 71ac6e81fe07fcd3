/*
 * Plays the hotel demolition after the player accepts. The confirmation panel fades out and is
 * destroyed, then the hotel is hidden and made inert and a sound plays. The clean map background
 * fades in over 5 seconds, the sand castle fades in from 4 seconds, and the hotel's first child is
 * shown for 5 seconds. isDemolishingHotel stays set during this sequence; at its end,
 * didDemolishHotel is set, the scene-transition flag is cleared and a postcard panel opens on the
 * map.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DemolishHotelAcceptButton : MonoBehaviour
{
    public GameObject panel;

    public void Demolish()
    {
        LeanTween.alphaCanvas(panel.GetComponent<CanvasGroup>(), 0f, 0.25f).setOnComplete(() =>
        {
            Destroy(panel);

            GameObject hotel = GameObject.Find("Hotel");
            hotel.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            hotel.GetComponent<HoverAnimation>().enabled = false;
            hotel.transform.Find("BuildingTag").gameObject.SetActive(false);
            hotel.transform.Find("Icon").gameObject.SetActive(false);
            GameManagerTB.Instance.isDemolishingHotel = true;

            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("DestroyHotel").GetComponent<AudioSource>());
            LeanTween.alphaCanvas(GameObject.Find("CleanMapBackground").GetComponent<CanvasGroup>(), 1f, 5f);
            LeanTween.delayedCall(4f, () =>
            {
                LeanTween.alphaCanvas(GameObject.Find("SandCastleParent").GetComponent<CanvasGroup>(), 1f, 1f);
            });

            hotel.transform.GetChild(0).gameObject.SetActive(true);

            LeanTween.delayedCall(5f, () =>
            {
                hotel.transform.GetChild(0).gameObject.SetActive(false);
                GameManagerTB.Instance.didDemolishHotel = true;
                GameManagerTB.Instance.isDemolishingHotel = false;
                GameManagerTB.Instance.isSceneTransitionInProgress = false;
                Instantiate(GameManagerTB.Instance.postcardPanelPrefab, GameObject.Find("Map(Clone)").transform);
            });

            // Unlocked as soon as the panel fade ends, without waiting for the 5-second sequence.
            SteamAchievementManager.Instance.Achieve("ach48");
        });
    }
}
