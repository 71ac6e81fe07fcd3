/*
 * Shows a tropical fruit's sprite with a localized tooltip, opens a single fruit panel on click,
 * and each frame enables the tooltip only while no item is in hand.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using LanleLor.TooltipDemo;

public class FruitInfo : MonoBehaviour, IPointerClickHandler
{
    public TropicalIslandFruit fruit;
    public Image fruitImage;
    public string fruitName;
    public string fruitEffect;
    public string localizedFruitName;

    void Start()
    {   
        FillFruitInfo();
    }

    public void FillFruitInfo()
    {
        fruitImage.sprite = fruit.Image;
        fruitName = fruit.Name;
        fruitEffect = fruit.Effect;

        // The localized name is read by reflection from the field named Name plus the language
        // suffix, then "/z" becomes a comma and full-width punctuation becomes its ASCII form.
        localizedFruitName = ((string)fruit.GetType().GetField("Name" + LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(fruit)).Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");

        GetComponent<ReactToPointer>().TooltipMessage = localizedFruitName;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // The name check keeps a second click from opening another panel while one is shown.
        if (GameObject.Find("FruitPanel(Clone)") == null)
        {
            GameObject TropicalIslandFruitPanelInstance = Instantiate(GameManagerTB.Instance.tropicalIslandFruitPanelPrefab, GameManagerTB.Instance.currentBeachParent.transform);
            LeanTween.alphaCanvas(TropicalIslandFruitPanelInstance.GetComponent<CanvasGroup>(), 1f, 0.5f);
            TropicalIslandFruitPanelInstance.GetComponent<FruitPanelInfo>().fruit = fruit;
        }
    }

    public void ApplyFruitEffect()
    {
        Debug.Log("Applying fruit effect: " + fruitEffect);
    }

    private void Update()
    {
        // While any of these overlays exists, the tooltip keeps whatever enabled state it had.
        if (GameObject.Find("Map(Clone)") != null || GameObject.Find("TutorialMessage(Clone)") != null
        || GameObject.Find("FruitPanel(Clone)") != null || GameObject.Find("RockBreakingMinigame(Clone)") != null)
        {
            return;
        }

        if (GameManagerTB.Instance.hasItemInHand == true)
        {
            GetComponent<ReactToPointer>().enabled = false;
        }
        else
        {
            GetComponent<ReactToPointer>().enabled = true;
        }
    }
}
