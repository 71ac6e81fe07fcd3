/*
 * Fills the eat-fruit panel from a TropicalIslandFruit and, in ApplyFruitEffect, applies the
 * effect chosen by FruitId to the shared game state. It then fades out and destroys the fruit
 * lying at the beach spawn point and shows a popup with the localized effect text that disappears
 * on its own.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FruitPanelInfo : MonoBehaviour
{
    public TropicalIslandFruit fruit;
    public string fruitName;
    public string fruitEffect;
    public string localizedFruitEffect;
    public Image fruitImage;
    public TMP_Text doYouWishToEatFruitText;

    void Start()
    {
        FillFruitInfo();
    }

    public void FillFruitInfo()
    {
        fruitName = fruit.Name;
        fruitEffect = fruit.Effect;
        fruitImage.sprite = fruit.PanelImage;

        // Same reflection lookup as FruitInfo, but on the Effect field with the language suffix
        // and the same punctuation replacements.
        localizedFruitEffect = ((string)fruit.GetType().GetField("Effect" + LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(fruit)).Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");

        doYouWishToEatFruitText.text = GameManagerTB.Instance.localizedDoYouWishToEatFruitText;
    }

    public void ApplyFruitEffect()
    {
        // The fruit on the beach is taken as the first child of TropicalFruitSpawnPoint.
        GameObject fruitOnBeach = GameObject.Find("TropicalFruitSpawnPoint").transform.GetChild(0).gameObject;

        // Each id sets a flag, adds gold or reveals dig spots; ids without a branch get only the
        // fade and popup below.
        if(fruit.FruitId == 10001)
        {
            GameManagerTB.Instance.DisplayInPlaceGoldChangeIndicator(10, fruitOnBeach.transform, 1f, true);
            GameManagerTB.Instance.goldAmount += 10;
            GameManagerTB.Instance.UpdateGoldAmountText();
        }
        else if(fruit.FruitId == 10002)
        {
            GameManagerTB.Instance.isDiggingSpeedIncreasedByFruit = true;
        }
        else if(fruit.FruitId == 10003)
        {
            GameManagerTB.Instance.isDiggingSpeedSlowedByFruit = true;
        }
        else if(fruit.FruitId == 10004)
        {
            // Candidates are spawn points that still hold something and are not yet revealed.
            List<GameObject> availableDigSpots = GameManagerTB.Instance.currentBeachParent.GetComponent<BeachManager>().itemSpawner.itemSpawnPoints.Where(x => x.transform.childCount > 0 && x.GetComponent<DigSpot>().isRevealed == false).ToList();
            // Reveals the first min(4, count) candidates in list order, e.g. 6 candidates give 4
            // and 2 give 2.
            for (int i = 0; i < Mathf.Min(4, availableDigSpots.Count); i++)
            {
                if (availableDigSpots[i] != null)
                {
                    GameObject.Find("Teeth").GetComponent<RevealDigSpot>().RevealSpot(availableDigSpots[i]);
                }
            }
        }
        else if(fruit.FruitId == 10005)
        {
            GameManagerTB.Instance.DisplayInPlaceGoldChangeIndicator(25, fruitOnBeach.transform, 1f, true);
            GameManagerTB.Instance.goldAmount += 25;
            GameManagerTB.Instance.UpdateGoldAmountText();
        }
        else if(fruit.FruitId == 10006)
        {
            List<GameObject> availableDigSpots = GameManagerTB.Instance.currentBeachParent.GetComponent<BeachManager>().itemSpawner.itemSpawnPoints.Where(x => x.transform.childCount > 0 && x.GetComponent<DigSpot>().isRevealed == false).ToList();
            // This id reveals every candidate rather than four.
            for (int i = 0; i < availableDigSpots.Count; i++)
            {
                if (availableDigSpots[i] != null)
                {
                    GameObject.Find("Teeth").GetComponent<RevealDigSpot>().RevealSpot(availableDigSpots[i]);
                }
            }
        }
        else if(fruit.FruitId == 10007)
        {
            GameManagerTB.Instance.extraMoveInSeashellMergeByFruit++;
        }
        else if(fruit.FruitId == 10008)
        {
        }
        else if(fruit.FruitId == 10009)
        {
            GameManagerTB.Instance.blurryVision.SetActive(true);
            // Alpha is reset to 0 before the fade so the overlay fades in from clear even if it
            // was left visible.
            GameManagerTB.Instance.blurryVision.GetComponent<CanvasGroup>().alpha = 0f;
            LeanTween.alphaCanvas(GameManagerTB.Instance.blurryVision.GetComponent<CanvasGroup>(), 1f, 0.5f);
        }

        Debug.Log("Applying fruit effect: " + fruitEffect);

        LeanTween.alphaCanvas(fruitOnBeach.GetComponent<CanvasGroup>(), 0f, 0.5f).setOnComplete(() =>
        {
            Destroy(fruitOnBeach);
        });


        // The popup fades in for 0.5 s, holds 2 s, fades out for 0.5 s and is destroyed, about 3 s
        // in all.
        GameObject fruitEffectPopupInstance = Instantiate(GameManagerTB.Instance.fruitEffectPopupPrefab, GameManagerTB.Instance.currentBeachParent.transform);
        LeanTween.alphaCanvas(fruitEffectPopupInstance.GetComponent<CanvasGroup>(), 1f, 0.5f).setOnComplete(() =>
        {
            LeanTween.delayedCall(2f, () =>
            {
                LeanTween.alphaCanvas(fruitEffectPopupInstance.GetComponent<CanvasGroup>(), 0f, 0.5f).setOnComplete(() =>
                {
                    Destroy(fruitEffectPopupInstance);
                });
            });
        });
        // Text is set right after creation, before the fade-in has made the popup visible.
        fruitEffectPopupInstance.transform.GetChild(0).GetComponent<TMP_Text>().text = localizedFruitEffect;
    }
}
