/*
 * Shows one DIY upgrade, looked up by id in Start, as an image with a pointer tooltip. The tooltip
 * holds the localized name in white, a line break, then the localized description. Each frame the
 * tooltip is switched off while a "Map(Clone)" object exists.
 */
using TMPro;
using LanleLor.TooltipDemo;
using UnityEngine;
using UnityEngine.UI;

public class DIYShopUpgradeHomeVersionInfo : MonoBehaviour
{
    public DIYStoreUpgrade upgrade;

    public int id;
    public string upgradeName;
    public string upgradeDescription;
    public string localizedUpgradeName;
    public string localizedUpgradeDescription;

    public Image upgradeImage;

    private void Start()
    {
        // id must be set before Start, because it is read only here.
        upgrade = GameManagerTB.Instance.DIYStoreUpgrades.GetUpgradeById(id);
        FillUpgradeInfo();
    }

    public void FillUpgradeInfo()
    {
        upgradeName = upgrade.Name;
        upgradeImage.sprite = upgrade.StoreImage;
        upgradeImage.SetNativeSize();
        upgradeImage.preserveAspect = true;

        // Reads the public field named "Name" plus the suffix for the current language index, so
        // every suffix must match a field on the upgrade type.
        localizedUpgradeName = (string)upgrade.GetType().GetField("Name" + LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(upgrade);
        localizedUpgradeDescription = (string)upgrade.GetType().GetField("Description" + LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(upgrade);
        // "/z" becomes a comma and full-width punctuation becomes ASCII, with a space added after
        // the exclamation mark.
        GetComponent<ReactToPointer>().TooltipMessage = "<color=white>" + localizedUpgradeName.Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";") + "</color><br>" + localizedUpgradeDescription.Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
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
