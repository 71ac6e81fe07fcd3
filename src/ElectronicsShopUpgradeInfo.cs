using System.Collections.Generic;
using LanleLor.TooltipDemo;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One offer in the electronics store. upgrade must be assigned before Start. The buy button
/// (UpgradeButton) is child 0.
/// </summary>
public class ElectronicsShopUpgradeInfo : MonoBehaviour
{
    public ElectronicsUpgrade upgrade;

    public string localizedUpgradeName;
    public string localizedUpgradeDescription;

    public Image upgradeImage;
    public TMP_Text priceText;
    public Image panelImage;
    public Image priceTagImage;
    public List<Sprite> panels;
    public List<Sprite> priceTags;

    private void Start()
    {
        FillUpgradeInfo();
    }

    public void FillUpgradeInfo()
    {
        upgradeImage.sprite = upgrade.Image;
        priceText.text = upgrade.Cost.ToString("N0");

        // Rows alternate by the parent's sibling index, as in the DIY store.
        int style = transform.parent.GetSiblingIndex() % 2;
        panelImage.sprite = panels[style];
        priceTagImage.sprite = priceTags[style];
        panelImage.SetNativeSize();
        priceTagImage.SetNativeSize();
        panelImage.preserveAspect = true;
        priceTagImage.preserveAspect = true;

        CheckIfAffordable();

        string suffix = LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex);
        localizedUpgradeName = (string)upgrade.GetType().GetField("Name" + suffix).GetValue(upgrade);
        localizedUpgradeDescription = (string)upgrade.GetType().GetField("Description" + suffix).GetValue(upgrade);
        GetComponent<ReactToPointer>().TooltipMessage = "<color=white>" + Clean(localizedUpgradeName) + "</color><br>" + Clean(localizedUpgradeDescription);
    }

    /// <summary>
    /// The buy button is enabled only when cost ≤ gold and the upgrade is not owned. Demo-locked
    /// upgrades stay clickable so UpgradeButton can show the full-game notice.
    /// </summary>
    public void CheckIfAffordable()
    {
        if (upgrade.Cost > GameManagerTB.Instance.goldAmount)
        {
            priceText.color = new Color32(80, 32, 17, 255);
            transform.GetChild(0).GetComponent<Button>().interactable = false;
        }
        else
        {
            priceText.color = new Color32(0, 0, 0, 255);
            transform.GetChild(0).GetComponent<Button>().interactable = !GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(upgrade.Id);
        }
    }

    private void Update()
    {
        // Tooltips are off while the map is open.
        GetComponent<ReactToPointer>().enabled = GameObject.Find("Map(Clone)") == null;
    }

    private static string Clean(string text)
    {
        return text.Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
    }
}
