/*
 * Fills one item cell of the collection log from its BeachItem on start. It copies the id, name
 * and sprite, and reads a localized name by reflection from a field named "Name" plus the current
 * language's suffix. That localized name also becomes the cell's tooltip.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectionItemListElementInfo : MonoBehaviour
{
    public BeachItem item;
    public int id;
    public string itemName;
    public string localizedName;
    public Image itemImage;
    public string localizedItemName;

    // Start is called before the first frame update
    void Start()
    {
        FillItemInfo();
    }

    public void FillItemInfo() {
        id = item.ItemId;
        itemName = item.Name;
        // The Replace chain turns "/z" into a comma and swaps full-width punctuation for its ASCII
        // form.
        localizedName = ((string)item.GetType().GetField("Name" + LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(item)).Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
        itemImage.sprite = item.Image;
        GetComponent<RectTransform>().sizeDelta = new Vector2(75, 75);
        GetComponent<Image>().preserveAspect = true;
        GetComponent<LanleLor.TooltipDemo.ReactToPointer>().TooltipMessage = localizedName;
    }
}
