/*
 * Fills one row of the relationship list for the assigned NPC: its portrait, localized name and
 * description tooltip, reward tooltip, signature stamp and filled hearts. The npc field must be
 * set before Start runs, which the tracking panel does right after instantiating the row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class NPCRelationshipListElementInfo : MonoBehaviour
{
    public NPC npc;
    public Image npcImage;
    public List<Image> heartProgressChildren = new List<Image>();
    public string localizedName;
    public string localizedDescription;
    public string localizedReward;
    public Sprite fullHeart;
    public GameObject rewardInfoIcon;
    public Sprite hippieHotelOwnerPolaroid;
    public GameObject signatureStamp;

    private void Start()
    {
        FillNPCRelationshipListElementInfo();
    }

    public void FillNPCRelationshipListElementInfo()
    {
        npcImage.sprite = npc.PortraitImage;
        // Shows a replacement portrait for this one NPC id when the game flag is set.
        if (npc.Id == 9007 && GameManagerTB.Instance.didHotelOwnerBecomeHippie)
        {
            npcImage.sprite = hippieHotelOwnerPolaroid;
        }
        // Builds the field name from a base name plus the current language suffix and reads it by
        // reflection, so each localized field must exist as a field on NPC.
        localizedName = (string)npc.GetType().GetField("Name" + LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(npc);
        // Turns the "/z" marker into a comma and replaces full-width punctuation with its ASCII
        // form.
        localizedDescription = ((string)npc.GetType().GetField("Description" + LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(npc)).Replace("/z", ",").Replace("：", ":").Replace("！", "!").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
        localizedReward = ((string)npc.GetType().GetField("Reward" + LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(npc)).Replace("/z", ",").Replace("：", ":").Replace("！", "!").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
        npcImage.GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = "<color=white>" + localizedName + "</color><br>" + localizedDescription;
        // The reward text shows only at heart level 7 or higher. Below that, the tooltip shows the
        // shared max-heart hint.
        if (GameManagerTB.Instance.npcHeartLevels[npc.Id] >= 7)
        {
            rewardInfoIcon.GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = "<color=white>" + localizedReward + "</color>";
        }
        else
        {
            rewardInfoIcon.GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = "<color=white>" + GameManagerTB.Instance.localizedMaxHeartRewardInfoText + "</color>";
        }
        // Six NPC ids are each paired with a signature key. The stamp turns on only when that key
        // has been collected, and is otherwise left as the prefab sets it.
        if (npc.Id == 9001 && GameManagerTB.Instance.signaturesCollected.Contains("Zoey"))
        {
            signatureStamp.SetActive(true);
        }
        else if (npc.Id == 9002 && GameManagerTB.Instance.signaturesCollected.Contains("Kyle"))
        {
            signatureStamp.SetActive(true);
        }
        else if (npc.Id == 9003 && GameManagerTB.Instance.signaturesCollected.Contains("Vera"))
        {
            signatureStamp.SetActive(true);
        }
        else if (npc.Id == 9004 && GameManagerTB.Instance.signaturesCollected.Contains("Emre"))
        {
            signatureStamp.SetActive(true);
        }
        else if (npc.Id == 9005 && GameManagerTB.Instance.signaturesCollected.Contains("Ruth"))
        {
            signatureStamp.SetActive(true);
        }
        else if (npc.Id == 9006 && GameManagerTB.Instance.signaturesCollected.Contains("Juliet"))
        {
            signatureStamp.SetActive(true);
        }
        TrackProgress();
    }

    /// <summary>
    /// Fills the first heartLevel hearts; level 3, for example, sets indexes 0, 1 and 2. The list
    /// must hold at least heartLevel images, and the remaining hearts keep their prefab sprite.
    /// </summary>
    void TrackProgress()
    {
        int heartLevel = GameManagerTB.Instance.npcHeartLevels[npc.Id];
        for (int i = 0; i < heartLevel; i++)
        {
            heartProgressChildren[i].sprite = fullHeart;
        }
    }
}
