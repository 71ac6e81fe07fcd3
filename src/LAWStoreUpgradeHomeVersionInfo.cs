/*
 * Shows an upgrade in the home view: resolves it by id, then sets its store image and a localized
 * tooltip built from the name and the home description.
 */
using UnityEngine;
using UnityEngine.UI;

public class LAWStoreUpgradeHomeVersionInfo : MonoBehaviour
{
    public LawOfficeUpgrade upgrade;
    public int id;
    public string upgradeName;
    public string upgradeDescription;
    public string localizedUpgradeName;
    public string localizedUpgradeDescription;
    public Image upgradeImage;

    void Start()
    {
        // id must be set before Start, and any upgrade assigned beforehand is replaced by this
        // lookup.
        upgrade = GameManagerTB.Instance.lawStoreUpgrades.GetUpgradeById(id);

        FillUpgradeInfo();
    }

    public void FillUpgradeInfo()
    {
        upgradeName = upgrade.Name;

        // Uses StoreImage rather than Image, at native size with its aspect preserved.
        upgradeImage.sprite = upgrade.StoreImage;
        upgradeImage.SetNativeSize();

        upgradeImage.preserveAspect = true;

        localizedUpgradeName     = (string)upgrade.GetType().GetField($"Name{LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)}").GetValue(upgrade);
        // Fields named Name and DescriptionHome plus the language suffix are read by reflection,
        // for example DescriptionHome_G for suffix _G.
        localizedUpgradeDescription  = (string)upgrade.GetType().GetField($"DescriptionHome{LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)}").GetValue(upgrade);

        GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = $"<color=white>{localizedUpgradeName.Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";")}</color><br>{localizedUpgradeDescription.Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";")}";
    }
}
