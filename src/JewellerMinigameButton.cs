/*
 * Starts the jewellery minigame from a type button. The first click on any of the buttons fades
 * out the selection background and the button panel, then destroys the panel. It then records
 * Ring, Necklace or Bracelet from this button's name, fades in the matching base prefab and asks
 * JewelleryMinigameManager to spawn a gem.
 */
using UnityEngine;
using NaughtyAttributes;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.UI.Extensions;
using AYellowpaper.SerializedCollections;
using TMPro;

public class JewellerMinigameButton : MonoBehaviour
{
    public void SpawnBaseJewelOnClick()
    {
        // The flag lives on the shared manager, so once one button has been pressed every button
        // ignores clicks; this class never clears the flag.
        if(JewelleryMinigameManager.Instance.isClicked)
        {
            return;
        }
        JewelleryMinigameManager.Instance.isClicked = true;

        LeanTween.alphaCanvas(JewelleryMinigameManager.Instance.selectionBG.GetComponent<CanvasGroup>(), 0, 0.25f);
        // Both fades last 0.25 s, and the rest of the work waits for the panel fade to finish.
        LeanTween.alphaCanvas(transform.parent.GetComponent<CanvasGroup>(), 0, 0.25f).setOnComplete(() =>
        {
            // Unity defers Destroy to the end of the frame, so this button's own name can still be
            // read in the checks below.
            Destroy(transform.parent.gameObject);
            if (transform.name.StartsWith("Ring"))
            {
                JewelleryMinigameManager.Instance.selectedType = "Ring";
                // The new instance's CanvasGroup is tweened to 1, so it fades in from whatever
                // alpha the prefab starts with.
                LeanTween.alphaCanvas(Instantiate(JewelleryMinigameManager.Instance.baseRingPrefab, JewelleryMinigameManager.Instance.baseJewelSpawnPoint).GetComponent<CanvasGroup>(), 1, 0.25f);
            }
            else if (transform.name.StartsWith("Necklace"))
            {
                JewelleryMinigameManager.Instance.selectedType = "Necklace";
                LeanTween.alphaCanvas(Instantiate(JewelleryMinigameManager.Instance.baseNecklacePrefab, JewelleryMinigameManager.Instance.baseJewelSpawnPoint).GetComponent<CanvasGroup>(), 1, 0.25f);
            }
            else if (transform.name.StartsWith("Bracelet"))
            {
                JewelleryMinigameManager.Instance.selectedType = "Bracelet";
                LeanTween.alphaCanvas(Instantiate(JewelleryMinigameManager.Instance.baseBraceletPrefab, JewelleryMinigameManager.Instance.baseJewelSpawnPoint).GetComponent<CanvasGroup>(), 1, 0.25f);
            }
            // Called after every branch, including when the name matches none of the three
            // prefixes.
            JewelleryMinigameManager.Instance.SpawnGem();
        });
    }
}
