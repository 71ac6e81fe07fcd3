/*
 * Fills one law-office upgrade entry in the store: icon, formatted price, localized tooltip, and a
 * buy button. The button's state reflects gold, unlock conditions and ownership. LawStoreManager
 * assigns upgrade before Start and calls CheckIfAffordable on every visit, so the entry stays
 * current. Update hides the tooltip while a map object exists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LawShopUpgradeInfo : MonoBehaviour
{
    public LawOfficeUpgrade upgrade;
    public int id;
    public string upgradeName;
    public string upgradeDescription;
    public string localizedUpgradeName;
    public string localizedUpgradeDescription;
    public Image upgradeImage;
    public TMP_Text priceText;

    public Image panelImage;
    public Image priceTagImage;

    public List<Sprite> panels;
    public List<Sprite> priceTags;

    public Sprite disabledSprite;
    public Sprite enabledSprite;

    void Start()
    {
        FillUpgradeInfo();
    }

    public void FillUpgradeInfo()
    {
        id = upgrade.Id;
        upgradeName = upgrade.Name;

        upgradeImage.sprite = upgrade.Image;

        // N0 adds group separators and drops decimals, so 12500 shows as 12,500 under an English
        // culture.
        priceText.text = upgrade.Cost.ToString("N0");

        // Native size is set first, then preserveAspect keeps the sprites' proportions if the
        // layout resizes them.
        panelImage.SetNativeSize();
        priceTagImage.SetNativeSize();

        panelImage.preserveAspect = true;
        priceTagImage.preserveAspect = true;

        CheckIfAffordable();

        // Localized text is read by reflection from fields named Name and Description plus the
        // language suffix.
        localizedUpgradeName = (string)upgrade.GetType().GetField($"Name{LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)}").GetValue(upgrade);
        localizedUpgradeDescription = (string)upgrade.GetType().GetField($"Description{LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)}").GetValue(upgrade);

        // The tooltip shows the name in white, then a line break, then the description; both get
        // the same punctuation mapping as other localized text.
        GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = $"<color=white>{localizedUpgradeName.Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";")}</color><br>{localizedUpgradeDescription.Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";")}";
    }

    public void CheckIfAffordable()
    {
        // The first matching case wins: too little gold, then unmet unlock conditions, then
        // ownership; the buy button sits on the first child.
        if (upgrade.Cost > GameManagerTB.Instance.goldAmount)
        {
            priceText.color = new Color32(80, 32, 17, 255);
            priceTagImage.sprite = disabledSprite;
            transform.GetChild(0).GetComponent<Button>().interactable = false;
        }
        else if ((upgrade.Id == 1301 && (!GameManagerTB.Instance.pollutantsCleaned.Contains(2001) || !GameManagerTB.Instance.pollutantsCleaned.Contains(2002) || !GameManagerTB.Instance.pollutantsCleaned.Contains(2003) || !GameManagerTB.Instance.pollutantsCleaned.Contains(2004)))
        || (upgrade.Id == 1302 && (!GameManagerTB.Instance.pollutantsCleaned.Contains(2005) || !GameManagerTB.Instance.pollutantsCleaned.Contains(2006) || !GameManagerTB.Instance.pollutantsCleaned.Contains(2007) || !GameManagerTB.Instance.pollutantsCleaned.Contains(2008)))
        || (upgrade.Id == 1303 && (!GameManagerTB.Instance.pollutantsCleaned.Contains(2009) || !GameManagerTB.Instance.pollutantsCleaned.Contains(2010) || !GameManagerTB.Instance.pollutantsCleaned.Contains(2011) || !GameManagerTB.Instance.pollutantsCleaned.Contains(2012)))
        || (upgrade.Id == 1304 && (GameManagerTB.Instance.signaturesCollected.Count < 6 || !GameManagerTB.Instance.pollutantsCleaned.Contains(2013) || !GameManagerTB.Instance.pollutantsCleaned.Contains(2014) || !GameManagerTB.Instance.pollutantsCleaned.Contains(2015) || !GameManagerTB.Instance.pollutantsCleaned.Contains(2016))))
        {
            // Upgrades 1301 to 1303 each need four pollutant ids in pollutantsCleaned (2001–2004,
            // 2005–2008, 2009–2012); 1304 needs 2013–2016 plus at least 6 signatures. Missing any
            // one of these disables the entry, just as too little gold does.
            priceText.color = new Color32(80, 32, 17, 255);
            priceTagImage.sprite = disabledSprite;
            transform.GetChild(0).GetComponent<Button>().interactable = false;
        }
        else
        {
            // When affordable and unlocked, the price turns black, and the button is live only if
            // the upgrade is not already owned.
            priceText.color = new Color32(0, 0, 0, 255);

            if (!GameManagerTB.Instance.ownedLawUpgrades.Contains(upgrade.Id))
            {
                transform.GetChild(0).GetComponent<Button>().interactable = true;
                priceTagImage.sprite = enabledSprite;
            }
            else
            {
                transform.GetChild(0).GetComponent<Button>().interactable = false;
                priceTagImage.sprite = disabledSprite;
            }
        }
    }

    void Update()
    {
        // Checked every frame: the tooltip is off while any object named Map(Clone) exists and
        // comes back once it is gone.
        if (GameObject.Find("Map(Clone)") != null)
        {
            GetComponent<LanleLor.TooltipDemo.ReactToPointer>().enabled = false;
        }
        else
        {
            GetComponent<LanleLor.TooltipDemo.ReactToPointer>().enabled = true;
        }
    }
}
