/*
 * Trigger on the detector's search coil that reacts to dig spots holding an item. A metal item
 * turns on the green lamp, starts the green loop, pulses the lightning bolt and reveals the spot.
 * A non-metal item turns on the red lamp, plays a one-shot sound and fades the bolt out. Leaving a
 * dig spot restores the yellow lamp. Both sprite arrays are indexed 0 green, 1 yellow, 2 red.
 * While the tutorial manager is enabled, RevealSpot also swaps in fixed items when the reveal
 * counter reads 0 or 1.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MetalDetectorSearchCoil : MonoBehaviour
{
    public Image greenLight;
    public Image yellowLight;
    public Image redLight;
    public GameObject lightningBolt;
    public Sprite[] brightLightSprites;
    public Sprite[] defaultLightSprites;

    void OnTriggerEnter2D(Collider2D other)
    {
        // Only dig spots with a child are handled, and that child must carry BeachItemInfo.
        // Entering an empty dig spot changes nothing.
        if (other.gameObject.tag == "DigSpot" && (other.transform.childCount != 0) && other.transform.GetChild(0).GetComponent<BeachItemInfo>().item.Metal)
        {
            ChangeLight(greenLight, brightLightSprites[0]);
            ChangeLight(yellowLight, defaultLightSprites[1]);
            ChangeLight(redLight, defaultLightSprites[2]);
            GameObject.Find("Audio").transform.Find("MetalDetectorGreenLoop").GetComponent<AudioSource>().Play();
            GameObject.Find("Audio").transform.Find("MetalDetectorYellowLoop").GetComponent<AudioSource>().Stop();
            // Pulses the bolt between its current alpha and 1 until a cancel stops it on exit or
            // on a red result.
            LeanTween.alphaCanvas(lightningBolt.GetComponent<CanvasGroup>(), 1f, 0.5f).setLoopPingPong();
            RevealSpot(other.gameObject);
        }
        else if (other.gameObject.tag == "DigSpot" && (other.transform.childCount != 0) && !other.transform.GetChild(0).GetComponent<BeachItemInfo>().item.Metal)
        {
            ChangeLight(greenLight, defaultLightSprites[0]);
            ChangeLight(yellowLight, defaultLightSprites[1]);
            ChangeLight(redLight, brightLightSprites[2]);
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("MetalDetectorRedLight").GetComponent<AudioSource>());
            // Cancelling the pulse first keeps its loop from bringing the bolt back after the
            // fade-out.
            LeanTween.cancel(lightningBolt);
            LeanTween.alphaCanvas(lightningBolt.GetComponent<CanvasGroup>(), 0f, 0.5f);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        // Exits are handled for every dig spot, including empty ones.
        if (other.gameObject.tag == "DigSpot")
        {
            ChangeLight(greenLight, defaultLightSprites[0]);
            ChangeLight(yellowLight, brightLightSprites[1]);
            ChangeLight(redLight, defaultLightSprites[2]);
            // The yellow loop restarts only while the detector is held, so an exit while it is not
            // held leaves that loop silent.
            if (MetalDetector.instance.isBeingHeld == true)
            {
                GameObject.Find("Audio").transform.Find("MetalDetectorYellowLoop").GetComponent<AudioSource>().Play();
            }
            GameObject.Find("Audio").transform.Find("MetalDetectorGreenLoop").GetComponent<AudioSource>().Stop();
            LeanTween.cancel(lightningBolt);
            LeanTween.alphaCanvas(lightningBolt.GetComponent<CanvasGroup>(), 0f, 0.5f);
        }
    }

    /// <summary>
    /// Swaps the sprite and resizes the Image to the sprite texture's full pixel size; a 32x48
    /// texture, for example, gives a sizeDelta of (32, 48).
    /// </summary>
    public void ChangeLight(Image lightImage, Sprite newSprite)
    {
        lightImage.sprite = newSprite;
        lightImage.GetComponent<RectTransform>().sizeDelta = new Vector2(lightImage.sprite.texture.width, lightImage.sprite.texture.height);
    }

    /// <summary>
    /// Runs only once per spot because of isRevealed. It fades the spot's canvas group to 1 and
    /// scales the spot to 1 over 0.25 s.
    /// </summary>
    public void RevealSpot(GameObject digSpot)
    {
        if (digSpot.GetComponent<DigSpot>().isRevealed)
        {
            return;
        }
        digSpot.GetComponent<DigSpot>().isRevealed = true;

        LeanTween.alphaCanvas(digSpot.GetComponent<CanvasGroup>(), 1f, 0.25f);
        LeanTween.scale(digSpot, new Vector3(1f, 1f, 1f), 0.25f);

        if (GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().enabled)
        {
            // On the first reveal, this shows a tutorial message, spawns an arrow at the shovel
            // point, ends the rake drag and locks the rake. It then replaces the buried item with
            // the item of id 140.
            if (GameManagerTB.Instance.numOfDigSpotsRevealed == 0)
            {
                GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().ShowTutorial(4003);
                Instantiate(GameManagerTB.Instance.tutorialArrowPrefab, GameObject.Find("ArrowSpawnPointShovel").transform);
                GameObject.Find("Rake").GetComponent<Rake>().EndDrag();
                GameObject.Find("Rake").GetComponent<Rake>().isDraggable = false;
                Destroy(digSpot.transform.GetChild(0).gameObject);
                GameObject tutorialItem = Instantiate(ItemSpawner.instance.itemPrefab, digSpot.transform);
                tutorialItem.GetComponent<BeachItemInfo>().item = ItemSpawner.instance.items.GetItemById(140);
                tutorialItem.GetComponent<BeachItemInfo>().isBuried = true;
                tutorialItem.transform.SetParent(digSpot.transform);
                // A black tint at alpha 0.16 shows the buried item as a faint silhouette.
                tutorialItem.GetComponent<Image>().color = Color.black;
                tutorialItem.GetComponent<CanvasGroup>().alpha = 0.16f;
                // The hold time starts at the item's DigTime and is then scaled by the upgrade
                // multiplier.
                tutorialItem.transform.parent.GetComponent<DigSpot>().holdTimeRequired = tutorialItem.GetComponent<BeachItemInfo>().item.DigTime;
                
                // Only the best owned upgrade of 1212, 1211, 1210 applies, and multipliers never
                // stack. DigTime 4 with 1211 gives 2.8, whether 1210 is owned as well or not.
                float digTimeMultiplier = 1f;
                if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1212))
                {
                    digTimeMultiplier = 0.5f;
                }
                else if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1211))
                {
                    digTimeMultiplier = 0.7f;
                }
                else if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1210))
                {
                    digTimeMultiplier = 0.85f;
                }
                tutorialItem.transform.parent.GetComponent<DigSpot>().holdTimeRequired *= digTimeMultiplier;
            }
            else if (GameManagerTB.Instance.numOfDigSpotsRevealed == 1)
            {
                // On the second reveal, this locks the rake and hides the treasure bag by fading
                // it over 0.25 s and then deactivating it. It also fades the capacity text and
                // swaps in the item of id 91.
                GameObject.Find("Rake").GetComponent<Rake>().EndDrag();
                GameObject.Find("Rake").GetComponent<Rake>().isDraggable = false;
                LeanTween.alphaCanvas(GameObject.Find("Beach(Scrollable)").GetComponent<BeachManager>().treasureBag.GetComponent<CanvasGroup>(), 0f, 0.25f).setOnComplete(() => { GameObject.Find("Beach(Scrollable)").GetComponent<BeachManager>().treasureBag.SetActive(false); });
                LeanTween.alphaCanvas(GameObject.Find("Beach(Scrollable)").GetComponent<BeachManager>().treasureBagCapacityText.GetComponent<CanvasGroup>(), 0f, 0.25f);

                Destroy(digSpot.transform.GetChild(0).gameObject);
                GameObject trashItem = Instantiate(ItemSpawner.instance.itemPrefab, digSpot.transform);
                trashItem.GetComponent<BeachItemInfo>().item = ItemSpawner.instance.items.GetItemById(91);
                trashItem.GetComponent<BeachItemInfo>().isBuried = true;
                trashItem.transform.SetParent(digSpot.transform);
                trashItem.GetComponent<Image>().color = Color.black;
                trashItem.GetComponent<CanvasGroup>().alpha = 0.16f;
                trashItem.transform.parent.GetComponent<DigSpot>().holdTimeRequired = trashItem.GetComponent<BeachItemInfo>().item.DigTime;
                
                // Uses the same best-upgrade multiplier rule as the first reveal.
                float digTimeMultiplier = 1f;
                if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1212))
                {
                    digTimeMultiplier = 0.5f;
                }
                else if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1211))
                {
                    digTimeMultiplier = 0.7f;
                }
                else if (GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1210))
                {
                    digTimeMultiplier = 0.85f;
                }
                trashItem.transform.parent.GetComponent<DigSpot>().holdTimeRequired *= digTimeMultiplier;
            }
        }
    }
}
