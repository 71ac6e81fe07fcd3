/*
 * Shows a DIY upgrade, found by id in Start, as its store image with a tooltip: the localized name
 * in white above the localized description. This class has no per-frame check, so its tooltip
 * component is not toggled.
 */
using TMPro;
using LanleLor.TooltipDemo;
using UnityEngine;
using UnityEngine.UI;

public class DIYShopUpgradeStoreVersionInfo : MonoBehaviour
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
        upgrade = GameManagerTB.Instance.DIYStoreUpgrades.GetUpgradeById(id);
        FillUpgradeInfo();
    }

    public void FillUpgradeInfo()
    {
        upgradeName = upgrade.Name;
        upgradeImage.sprite = upgrade.StoreImage;
        // SetNativeSize applies the sprite's pixel size, and preserveAspect then keeps its
        // proportions if the rect is resized.
        upgradeImage.SetNativeSize();
        upgradeImage.preserveAspect = true;

        localizedUpgradeName = (string)upgrade.GetType().GetField("Name" + LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(upgrade);
        localizedUpgradeDescription = (string)upgrade.GetType().GetField("Description" + LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(upgrade);
        // Both strings get the same clean-up: "/z" turns into a comma and full-width punctuation
        // into ASCII.
        GetComponent<ReactToPointer>().TooltipMessage = "<color=white>" + localizedUpgradeName.Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";") + "</color><br>" + localizedUpgradeDescription.Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
    }
}
