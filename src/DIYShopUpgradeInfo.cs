/*
 * Fills one store slot from an upgrade that is set before Start: icon, price, alternating panel
 * art, affordability and a localized tooltip. CheckIfAffordable sets the price colour and enables
 * the slot's first-child button only when the cost fits the gold amount and the upgrade is not
 * owned. The tooltip is disabled on every frame in which a "Map(Clone)" object exists.
 */
using TMPro;
using LanleLor.TooltipDemo;
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

public class DIYShopUpgradeInfo : MonoBehaviour
{
    public DIYStoreUpgrade upgrade;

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

    private void Start()
    {
        FillUpgradeInfo();
    }

    public void FillUpgradeInfo()
    {
        // id is copied from the upgrade, not used to look it up, so upgrade must already be
        // assigned.
        id = upgrade.Id;
        upgradeName = upgrade.Name;
        upgradeImage.sprite = upgrade.Icon;
        // "N0" prints the cost with group separators and no decimals, e.g. 12500 as "12,500" under
        // a comma-grouping culture.
        priceText.text = upgrade.Cost.ToString("N0");

        // The parent's sibling parity picks the art: indices 0, 2 and 4 use element 0, while 1 and
        // 3 use element 1, so both lists need at least two sprites.
        if (transform.parent.GetSiblingIndex() % 2 == 0)
        {
            panelImage.sprite = panels[0];
            priceTagImage.sprite = priceTags[0];
        }
        else
        {
            panelImage.sprite = panels[1];
            priceTagImage.sprite = priceTags[1];
        }

        panelImage.SetNativeSize();
        priceTagImage.SetNativeSize();
        panelImage.preserveAspect = true;
        priceTagImage.preserveAspect = true;

        // Runs after the price text is set, since it recolours that text.
        CheckIfAffordable();

        localizedUpgradeName = (string)upgrade.GetType().GetField("Name" + LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(upgrade);
        localizedUpgradeDescription = (string)upgrade.GetType().GetField("Description" + LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(upgrade);
        GetComponent<ReactToPointer>().TooltipMessage = "<color=white>" + localizedUpgradeName.Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";") +"</color><br>" + localizedUpgradeDescription.Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
    }

    public void CheckIfAffordable()
    {
        // The check is strictly greater, so with cost 100 and gold 100 the upgrade counts as
        // affordable.
        if (upgrade.Cost > GameManagerTB.Instance.goldAmount)
        {
            priceText.color = new Color32(80, 32, 17, 255);
            transform.GetChild(0).GetComponent<Button>().interactable = false;
        }
        else
        {
            priceText.color = new Color32(0, 0, 0, 255);
            // An owned upgrade stays unclickable even when the player can afford it.
            if (!GameManagerTB.Instance.ownedDIYUpgrades.Contains(upgrade.Id))
            {
                transform.GetChild(0).GetComponent<Button>().interactable = true;
            }
            else
            {
                transform.GetChild(0).GetComponent<Button>().interactable = false;
            }
        }
    }

    private void Update()
    {
        if (GameObject.Find("Map(Clone)") != null)
        {
            GetComponent<ReactToPointer>().enabled = false;
        }
        else
        {
            GetComponent<ReactToPointer>().enabled = true;
        }
    }
}
