using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// The packing desk's cursor: base, hover and holding looks, and the hover tooltip that follows the
/// pointer, showing the UIText of the hovered config id. The item last grabbed and its z step let
/// later grabs sort in front.
/// </summary>
public class CursorController : MonoBehaviour
{
    public Image cursorImage;
    public Sprite baseSprite;
    public Sprite hoverSprite;
    public Sprite holdingSprite;

    public GameObject toolTip;
    public TMP_Text toolTipText;
    public Configurator configurator;
    public Vector3 toolTipOffset = new Vector3(20f, -20f, 0f);

    public GameObject lastClickedItem;
    public float lastClickedDelta;

    private void Update()
    {
        if (cursorImage != null)
        {
            cursorImage.transform.position = Input.mousePosition;
        }
        if (toolTip != null && toolTip.activeSelf)
        {
            toolTip.transform.position = Input.mousePosition + toolTipOffset;
        }
    }

    /// <summary>
    /// Hovering an object with a config id: hover look (or holding look), tooltip shown if asked.
    /// </summary>
    public void hoveringItem(int configId, bool showToolTip, bool holding, Configurator.ConfigType configType)
    {
        SetSprite(holding ? holdingSprite : hoverSprite);
        if (toolTip != null)
        {
            toolTipText.text = configurator.GetUIText(configId);
            toolTip.SetActive(showToolTip);
        }
    }

    public void holdingItem()
    {
        SetSprite(holdingSprite);
        if (toolTip != null)
        {
            toolTip.SetActive(false);
        }
    }

    public void baseStatus()
    {
        SetSprite(baseSprite);
        if (toolTip != null)
        {
            toolTip.SetActive(false);
        }
    }

    private void SetSprite(Sprite sprite)
    {
        if (cursorImage != null && sprite != null)
        {
            cursorImage.sprite = sprite;
        }
    }
}
