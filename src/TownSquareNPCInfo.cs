/*
 * Represents one NPC placed in a town square slot. On Start it fills the localized name,
 * description and reward text by reflection, picks its Spine skeleton and sets the tooltip. It
 * then shows either the Chat button or, at heart level 7, the Heart button. Interact opens a chat
 * popup for a once-per-day interaction and records the choice on TownSquareManager; on a Good
 * answer the popup later calls IncreaseHeartLevel. IncreaseHeartLevel caps the level at 7 and, at
 * that level, grants the NPC's reward, an achievement and a max-heart popup. Each frame the
 * tooltip is turned off while a popup or the map is present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AYellowpaper.SerializedCollections;
using DG.Tweening;
using Spine.Unity;
using LanleLor.TooltipDemo;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TownSquareNPCInfo : MonoBehaviour
{
    /// <summary>
    /// Assigned by TownSquareManager right after instantiation, before Start runs FillNPCInfo.
    /// </summary>
    public NPC npc;
    public Image npcImage;

    public List<SkeletonDataAsset> animations = new List<SkeletonDataAsset>();

    /// <summary>
    /// The reward popup image is the first sprite whose name contains npc.Name.
    /// </summary>
    public List<Sprite> rewardPopupSprites = new List<Sprite>();
        
    public string localizedName;
    public string localizedDescription;
    public string localizedRewardPopupText;

    /// <summary>
    /// Kept per instance, so the once-a-day limit lasts as long as this object; TownSquareManager
    /// replaces the NPCs when the day changes.
    /// </summary>
    public bool alreadyInteracted;
    
    public SkeletonGraphic skeletonGraphic;

    void Start()
    {
        FillNPCInfo();
    }
    
    public void FillNPCInfo()
    {
        npcImage.sprite = npc.TownSquareImage;
        // Reads the NPC field named from the base name plus the current language suffix. It then
        // turns "/z" into a comma and full-width punctuation into ASCII, with "！" also gaining a
        // trailing space.
        localizedName = ((string)npc.GetType().GetField("Name" + LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(npc)).Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
        localizedDescription = ((string)npc.GetType().GetField("Description" + LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(npc)).Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
        localizedRewardPopupText = ((string)npc.GetType().GetField("RewardPopupText" + LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(npc)).Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");

        // The skeleton is the first one whose name contains the town square sprite's name; no
        // match leaves it null.
        skeletonGraphic.skeletonDataAsset = animations.Where(skeleton => skeleton.name.Contains(npcImage.sprite.name)).FirstOrDefault();
        
        // Once the hotel owner has been flagged as turned hippie, the hippie skeleton replaces the
        // normal one.
        if (npc.Id == 9007 && GameManagerTB.Instance.didHotelOwnerBecomeHippie)
        {
            skeletonGraphic.skeletonDataAsset = animations.Where(skeleton => skeleton.name.Contains("HotelOwnerHippie")).FirstOrDefault();
        }
        
        // Initialize(true) rebuilds the graphic for the newly assigned skeleton, which has to
        // happen before an animation can be set on it.
        skeletonGraphic.Initialize(true);
        
        if (npc.Id == 9002 || npc.Id == 9003) //recycle placer / teenager 
        {
            // Loops the "town" animation on track 0 for these two NPCs only.
            skeletonGraphic.AnimationState.SetAnimation(0, "town", true);
        }
        
        GetComponent<ReactToPointer>().TooltipMessage = "<color=white>" + localizedName + "</color><br>" + localizedDescription;

        // Both buttons sit 250 units to the right in slot 1 and 250 to the left in slot 2; other
        // slots keep the prefab position.
        if (transform.parent.name == "NPCSpawnPoint1")
        {
            transform.Find("ChatButton").transform.localPosition = new Vector3(250, 0, 0);
            transform.Find("HeartButton").transform.localPosition = new Vector3(250, 0, 0);
            
        } else if (transform.parent.name == "NPCSpawnPoint2")
        {
            transform.Find("ChatButton").transform.localPosition = new Vector3(-250, 0, 0);
            transform.Find("HeartButton").transform.localPosition = new Vector3(-250, 0, 0);
        }
        
        // At the cap of 7 only the Heart button shows; below it only the Chat button shows.
        if (GameManagerTB.Instance.npcHeartLevels[npc.Id] >= 7)
        {
            transform.Find("ChatButton").gameObject.SetActive(false);
            transform.Find("HeartButton").gameObject.SetActive(true);
        }
        else
        {
            transform.Find("ChatButton").gameObject.SetActive(true);
            transform.Find("HeartButton").gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// ChatButton ("Chat") and HeartButton ("Heart"), once a day per NPC: opens the message under
    /// the manager with this NPC's name, skeleton and line. The line is the NPC's row of the line
    /// table at its chat progress, which a chat moves on.
    /// </summary>
    public void Interact(string interaction)
    {
        if (alreadyInteracted)
        {
            return;
        }
        // Only the clicked button is made non-interactable, but this flag blocks the other button
        // too.
        alreadyInteracted = true;
        transform.Find(interaction + "Button").GetComponent<Button>().interactable = false;

        // Set before the popup is instantiated, because the popup's Start reads it.
        TownSquareManager.Instance.selectedInteraction = interaction;
        TownSquareManager.Instance.interactedNPCSlot = transform.parent;

        List<TownSquareLine> lines = GameManagerTB.Instance.townSquareLineList.townSquareLines.Where(line => line.NPCId == npc.Id).ToList();
        // Progress wraps over this NPC's lines: progress 5 with 3 lines gives index 2. The NPC
        // needs at least one line, since a count of zero makes the modulo throw.
        TownSquareLine townSquareLine = lines[GameManagerTB.Instance.npcChatProgresses[npc.Id] % lines.Count];
        if (interaction == "Chat")
        {
            // Advanced after the line is chosen, so a Heart visit shows the same line the next
            // chat will show.
            GameManagerTB.Instance.npcChatProgresses[npc.Id]++;
        }

        var message = Instantiate(GameManagerTB.Instance.townSquareNPCChatMessagePrefab, TownSquareManager.Instance.transform).GetComponent<TownSquareNPCChatMessageInfo>();
        message.npcNameText.text = localizedName;
        message.npcMessageText.text = LocalizeLine(townSquareLine, "Line");
        message.goodResponseText.text = LocalizeLine(townSquareLine, "GoodResponse");
        message.badResponseText.text = LocalizeLine(townSquareLine, "BadResponse");
        message.npcImage.sprite = npc.PortraitImage;
        // The popup reuses this NPC's current skeleton, including the hippie variant.
        message.npcSkeletonGraphic.skeletonDataAsset = skeletonGraphic.skeletonDataAsset;
        message.npcSkeletonGraphic.Initialize(true);
    }

    private static string LocalizeLine(TownSquareLine line, string field)
    {
        // Uses the same reflection lookup and punctuation cleanup as FillNPCInfo, applied to a
        // TownSquareLine field.
        return ((string)line.GetType().GetField(field + LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(line)).Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
    }

    public void IncreaseHeartLevel(int amount)
    {
        // First throws InvalidOperationException if this NPC has no heart level entry.
        KeyValuePair<int, int> heartLevelEntry = GameManagerTB.Instance.npcHeartLevels.First(x => x.Key == npc.Id);

        GameManagerTB.Instance.npcHeartLevels[heartLevelEntry.Key] += amount;
        
        // The level is capped at 7, so a level of 6 raised by 2 ends at 7.
        if (GameManagerTB.Instance.npcHeartLevels[heartLevelEntry.Key] >= 7)
        {
            GameManagerTB.Instance.npcHeartLevels[heartLevelEntry.Key] = 7;
        }

        // Each block below runs whenever this NPC's level is 7 after the raise. Only 9001 (10
        // tickets), 9004 (500 gold) and 9007 (hippie flag) grant something extra; each of the
        // seven shows the max-heart popup with the localized reward text.
        if (npc.Id == 9001 && GameManagerTB.Instance.npcHeartLevels[9001] >= 7)
        {
            GameManagerTB.Instance.DisplayInPlaceTicketChangeIndicator(10, TownSquareManager.Instance.interactedNPCSlot, 1f);
            GameManagerTB.Instance.ticketAmount += 10;
            GameManagerTB.Instance.UpdateTicketAmountText();
            
            SteamAchievementManager.Instance.Achieve("ach56");

            var maxHeartLevelPopupGO = Instantiate(GameManagerTB.Instance.maxHeartLevelPopupPrefab, TownSquareManager.Instance.transform);

            maxHeartLevelPopupGO.transform.Find("MaxHeartLevelPanel").Find("RewardText").GetComponent<TMP_Text>().text = localizedRewardPopupText;
            maxHeartLevelPopupGO.transform.Find("MaxHeartLevelPanel").GetComponent<Image>().sprite = rewardPopupSprites.Where(sprite => sprite.name.Contains(npc.Name)).FirstOrDefault();
            
            // The popup fades to full opacity over 0.5 seconds.
            LeanTween.alphaCanvas(maxHeartLevelPopupGO.GetComponent<CanvasGroup>(), 1f, 0.5f);
        }
        
        if (npc.Id == 9002 && GameManagerTB.Instance.npcHeartLevels[9002] >= 7)
        {
            SteamAchievementManager.Instance.Achieve("ach57");
            
            var maxHeartLevelPopupGO = Instantiate(GameManagerTB.Instance.maxHeartLevelPopupPrefab, TownSquareManager.Instance.transform);

            maxHeartLevelPopupGO.transform.Find("MaxHeartLevelPanel").Find("RewardText").GetComponent<TMP_Text>().text = localizedRewardPopupText;
            maxHeartLevelPopupGO.transform.Find("MaxHeartLevelPanel").GetComponent<Image>().sprite = rewardPopupSprites.Where(sprite => sprite.name.Contains(npc.Name)).FirstOrDefault();
            
            LeanTween.alphaCanvas(maxHeartLevelPopupGO.GetComponent<CanvasGroup>(), 1f, 0.5f);
        }
        
        if (npc.Id == 9003 && GameManagerTB.Instance.npcHeartLevels[9003] >= 7)
        {
            SteamAchievementManager.Instance.Achieve("ach58");
            
            var maxHeartLevelPopupGO = Instantiate(GameManagerTB.Instance.maxHeartLevelPopupPrefab, TownSquareManager.Instance.transform);

            maxHeartLevelPopupGO.transform.Find("MaxHeartLevelPanel").Find("RewardText").GetComponent<TMP_Text>().text = localizedRewardPopupText;
            maxHeartLevelPopupGO.transform.Find("MaxHeartLevelPanel").GetComponent<Image>().sprite = rewardPopupSprites.Where(sprite => sprite.name.Contains(npc.Name)).FirstOrDefault();
            
            LeanTween.alphaCanvas(maxHeartLevelPopupGO.GetComponent<CanvasGroup>(), 1f, 0.5f);
        }
        
        if (npc.Id == 9004 && GameManagerTB.Instance.npcHeartLevels[9004] >= 7)
        {
            // Gold is shown at the interacted slot before being added to the total and the label
            // refreshed, mirroring the ticket reward above.
            GameManagerTB.Instance.DisplayInPlaceGoldChangeIndicator(500, TownSquareManager.Instance.interactedNPCSlot, 1f, true);
            GameManagerTB.Instance.goldAmount += 500;
            GameManagerTB.Instance.UpdateGoldAmountText();
            
            SteamAchievementManager.Instance.Achieve("ach59");
            
            var maxHeartLevelPopupGO = Instantiate(GameManagerTB.Instance.maxHeartLevelPopupPrefab, TownSquareManager.Instance.transform);

            maxHeartLevelPopupGO.transform.Find("MaxHeartLevelPanel").Find("RewardText").GetComponent<TMP_Text>().text = localizedRewardPopupText;
            maxHeartLevelPopupGO.transform.Find("MaxHeartLevelPanel").GetComponent<Image>().sprite = rewardPopupSprites.Where(sprite => sprite.name.Contains(npc.Name)).FirstOrDefault();
            
            LeanTween.alphaCanvas(maxHeartLevelPopupGO.GetComponent<CanvasGroup>(), 1f, 0.5f);
        }
        
        if (npc.Id == 9005 && GameManagerTB.Instance.npcHeartLevels[9005] >= 7)
        {
            SteamAchievementManager.Instance.Achieve("ach54");
            
            var maxHeartLevelPopupGO = Instantiate(GameManagerTB.Instance.maxHeartLevelPopupPrefab, TownSquareManager.Instance.transform);

            maxHeartLevelPopupGO.transform.Find("MaxHeartLevelPanel").Find("RewardText").GetComponent<TMP_Text>().text = localizedRewardPopupText;
            maxHeartLevelPopupGO.transform.Find("MaxHeartLevelPanel").GetComponent<Image>().sprite = rewardPopupSprites.Where(sprite => sprite.name.Contains(npc.Name)).FirstOrDefault();
            
            LeanTween.alphaCanvas(maxHeartLevelPopupGO.GetComponent<CanvasGroup>(), 1f, 0.5f);
        }
        
        if (npc.Id == 9006 && GameManagerTB.Instance.npcHeartLevels[9006] >= 7)
        {
            SteamAchievementManager.Instance.Achieve("ach60");
            
            var maxHeartLevelPopupGO = Instantiate(GameManagerTB.Instance.maxHeartLevelPopupPrefab, TownSquareManager.Instance.transform);

            maxHeartLevelPopupGO.transform.Find("MaxHeartLevelPanel").Find("RewardText").GetComponent<TMP_Text>().text = localizedRewardPopupText;
            maxHeartLevelPopupGO.transform.Find("MaxHeartLevelPanel").GetComponent<Image>().sprite = rewardPopupSprites.Where(sprite => sprite.name.Contains(npc.Name)).FirstOrDefault();
            
            LeanTween.alphaCanvas(maxHeartLevelPopupGO.GetComponent<CanvasGroup>(), 1f, 0.5f);
        }
        
        if (npc.Id == 9007 && GameManagerTB.Instance.npcHeartLevels[9007] >= 7)
        {
            // FillNPCInfo reads this flag, so the hippie skeleton appears the next time this NPC
            // is placed.
            GameManagerTB.Instance.didHotelOwnerBecomeHippie = true;
            SteamAchievementManager.Instance.Achieve("ach61");
            
            var maxHeartLevelPopupGO = Instantiate(GameManagerTB.Instance.maxHeartLevelPopupPrefab, TownSquareManager.Instance.transform);

            maxHeartLevelPopupGO.transform.Find("MaxHeartLevelPanel").Find("RewardText").GetComponent<TMP_Text>().text = localizedRewardPopupText;
            maxHeartLevelPopupGO.transform.Find("MaxHeartLevelPanel").GetComponent<Image>().sprite = rewardPopupSprites.Where(sprite => sprite.name.Contains(npc.Name)).FirstOrDefault();
            
            LeanTween.alphaCanvas(maxHeartLevelPopupGO.GetComponent<CanvasGroup>(), 1f, 0.5f);
        }
    }

    void Update()
    {
        // GameObject.Find sees only active objects, matched by exact name, so the tooltip stays
        // off while a max-heart popup, a chat message or the map clone is active.
        if (GameObject.Find("MaxHeartLevelPopup(Clone)") != null ||
            GameObject.Find("TownSquareNPCChatMessage(Clone)") != null ||
            GameObject.Find("MaxHeartLevelPopup(Clone)") != null ||
            GameObject.Find("Map(Clone)") != null)
        {
            gameObject.GetComponent<ReactToPointer>().enabled = false;
        }
        else
        {
            gameObject.GetComponent<ReactToPointer>().enabled = true;
        }
    }
}
