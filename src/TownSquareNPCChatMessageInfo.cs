/*
 * Drives one NPC chat popup. A countdown empties timerImage over skipDuration seconds; after that
 * the popup may close, and for a chat the Good/Bad answers fade in. Closing fades the popup out,
 * applies the outcome of the interaction stored on TownSquareManager, clears that interaction and
 * destroys the popup.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Serialization;

public class TownSquareNPCChatMessageInfo : MonoBehaviour
{
    public TMP_Text npcNameText;
    public TMP_Text npcMessageText;
    public Image npcImage;
    public List<SkeletonDataAsset> npcSkeletonDataAssets;
    public SkeletonGraphic npcSkeletonGraphic;

    /// <summary>
    /// Stays false until the countdown ends; FadeAndDestroyObject does nothing before then.
    /// </summary>
    public bool canClose;

    public Image timerImage;
    public float skipDuration = 2;
    public float skipTimer;

    public Transform orderSpawnPoint;
    
    public TMP_Text goodResponseText;
    
    public TMP_Text badResponseText;

    public string responseType;
    
    public GameObject chatResponses;
    public GameObject orderResponses;
    
    public GameObject skipperImage;
    
    void Start()
    {
        // In Chat mode the skipper button is disabled, so the popup closes through a Good or Bad
        // answer.
        if (TownSquareManager.Instance.selectedInteraction == "Chat")
        {
            skipperImage.GetComponent<Button>().enabled = false;
        }
    }
    
    void Update()
    {
        // Runs until the timer reaches skipDuration. Example with skipDuration 2: after 1 second
        // the fill is 0.5, and once skipTimer passes 2 the clamp makes the fill exactly 0.
        if (skipTimer < skipDuration)
        {
            skipTimer += Time.deltaTime;
            timerImage.GetComponent<Image>().fillAmount = 1f - Mathf.Clamp01(skipTimer / skipDuration);
            CheckIfCanSkip();
        }
    }
    
    private void CheckIfCanSkip()
    {
        // The fill reaches exactly 0 only on the frame the clamp saturates, and Update stops
        // calling after that, so this unlock runs once.
        if (timerImage.GetComponent<Image>().fillAmount == 0f)
        {
            canClose = true;

            if (TownSquareManager.Instance.selectedInteraction == "Chat")
            {
                chatResponses.SetActive(true);
                LeanTween.alphaCanvas(chatResponses.GetComponent<CanvasGroup>(), 1f, 0.25f).setIgnoreTimeScale(true);
            }

        }
    }
    
    /// <summary>
    /// The chat's answer buttons: "Good" or "Bad", then the popup closes.
    /// </summary>
    public void Respond(string response)
    {
        responseType = response;
        FadeAndDestroyObject();
    }

    public void FadeAndDestroyObject()
    {
        if (canClose)
        {
            // The fade ignores time scale, so it completes even while the game is paused.
            LeanTween.alphaCanvas(GetComponent<CanvasGroup>(), 0f, 0.25f).setIgnoreTimeScale(true).setOnComplete(() =>
            {

                // A Heart visit gives one ticket at the NPC's slot. A Good chat answer raises that
                // NPC's heart level by one, and a Bad one changes nothing.
                if (TownSquareManager.Instance.selectedInteraction == "Heart")
                {
                    GameManagerTB.Instance.DisplayInPlaceTicketChangeIndicator(1, TownSquareManager.Instance.interactedNPCSlot, 1f);
                    GameManagerTB.Instance.ticketAmount ++;
                    GameManagerTB.Instance.UpdateTicketAmountText();
                }
                
                if (TownSquareManager.Instance.selectedInteraction == "Chat")
                {
                    if (responseType == "Good")
                    {
                        GameManagerTB.Instance.DisplayInPlaceHeartChangeIndicator(1, TownSquareManager.Instance.interactedNPCSlot, 1f);
                        TownSquareManager.Instance.interactedNPCSlot.GetChild(0).GetComponent<TownSquareNPCInfo>().IncreaseHeartLevel(1);
                    } else if (responseType == "Bad")
                    {
                        
                    }
                }
                
                // Cleared only after the outcome above has been applied, since that outcome is
                // chosen from this value.
                TownSquareManager.Instance.selectedInteraction = String.Empty;

                Destroy(gameObject);
            });
        }
    }
}
