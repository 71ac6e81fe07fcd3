/*
 * Drives one hospital care-unit card. On Start it looks up its animal by id and fills in the
 * localized name and description, the donation cost, the sprite, the Spine skeleton and the
 * tooltip. Donate spends gold on the animal's donation, adds a ticket after a short delay, locks
 * this card and asks every other undonated card under the hospital spawn points to recheck whether
 * it is affordable. Update recomputes the button state every frame, so outside the map and nurse
 * greeting it replaces whatever CheckIfAffordable set. The animal field must be assigned before
 * FillAnimalCareUnitInfo or CheckIfAffordable runs, and Start does that first.
 */
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using TMPro;
using LanleLor.TooltipDemo;
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.RectTransform;

public class AnimalCareUnitInfo : MonoBehaviour
{
    /// <summary>
    /// Key passed to GetCareUnitAnimalById in Start, so it must be set before Start runs.
    /// </summary>
    public int id;
    public CareUnitAnimal animal;
    public TMP_Text donationText;
    public string localizedAnimalName;
    public string localizedDescription;
    public Image unitImage;
    /// <summary>
    /// Set only by Donate; once true, Update keeps this card's button off and other cards' Donate
    /// loops skip it.
    /// </summary>
    public bool didDonate = false;
    /// <summary>
    /// Searched in FillAnimalCareUnitInfo: the first asset in list order whose name contains the
    /// sprite's name wins, so order decides between overlapping names, and no match assigns null.
    /// </summary>
    public List<SkeletonDataAsset> animalSkeletons = new List<SkeletonDataAsset>();

    private void Start()
    {
        animal = GameManagerTB.Instance.careUnitAnimals.GetCareUnitAnimalById(id);
        FillAnimalCareUnitInfo();
    }

    public void FillAnimalCareUnitInfo()
    {
        // The field name is built from "Name" plus the suffix for the current language index and
        // read by reflection, so each suffix needs a matching public field on CareUnitAnimal or
        // GetField returns null and this line throws. The replacements turn "/z" into a comma and
        // full-width punctuation into ASCII, and the exclamation mark also gains a trailing space.
        localizedAnimalName = ((string)animal.GetType().GetField("Name" + LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(animal)).Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
        // Same reflective lookup and punctuation cleanup, with the "Description" prefix.
        localizedDescription = ((string)animal.GetType().GetField("Description" + LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(animal)).Replace("/z", ",").Replace("：", ":").Replace("！", "! ").Replace("？", "?").Replace("（", "(").Replace("）", ")").Replace("；", ";");
        donationText.text = animal.Donation.ToString();
        unitImage.sprite = animal.Image;

        // The Spine data is chosen by the sprite name, and Initialize(true) on the next line
        // rebuilds the graphic from it, so it has to come after this assignment.
        transform.Find($"SkeletonGraphic (HospitalAnimal)").GetComponent<SkeletonGraphic>().skeletonDataAsset =
            animalSkeletons.Where(skeleton => skeleton.name.Contains(unitImage.sprite.name)).FirstOrDefault();
        transform.Find($"SkeletonGraphic (HospitalAnimal)").GetComponent<SkeletonGraphic>().Initialize(true);
        // Per-animal skeleton offsets are chosen by the sprite on this object's own Image, not
        // unitImage. A name not listed leaves the position unchanged, and Rabbit1 and Rabbit2
        // share one offset.
        if (GetComponent<Image>().sprite.name == "Cat1")
        {
            transform.Find($"SkeletonGraphic (HospitalAnimal)").localPosition = new Vector2(6.5f, -104);
        }
        if (GetComponent<Image>().sprite.name == "Cat2")
        {
            transform.Find($"SkeletonGraphic (HospitalAnimal)").localPosition = new Vector2(3.5f, -105.5f);
        }
        if (GetComponent<Image>().sprite.name == "Crab_Unit")
        {
            transform.Find($"SkeletonGraphic (HospitalAnimal)").localPosition = new Vector2(-15.5f, -106);
        }
        if (GetComponent<Image>().sprite.name == "Dog1")
        {
            transform.Find($"SkeletonGraphic (HospitalAnimal)").localPosition = new Vector2(-9.5f, -107);
        }
        if (GetComponent<Image>().sprite.name == "Dog2")
        {
            transform.Find($"SkeletonGraphic (HospitalAnimal)").localPosition = new Vector2(-10.5f, -109);
        }
        if (GetComponent<Image>().sprite.name == "Fish")
        {
            transform.Find($"SkeletonGraphic (HospitalAnimal)").localPosition = new Vector2(-7, -105.5f);
        }
        if (GetComponent<Image>().sprite.name == "Hermit Crab")
        {
            transform.Find($"SkeletonGraphic (HospitalAnimal)").localPosition = new Vector2(-1, -104.5f);
        }
        if (GetComponent<Image>().sprite.name == "Otter")
        {
            transform.Find($"SkeletonGraphic (HospitalAnimal)").localPosition = new Vector2(-5.5f, -107);
        }
        if (GetComponent<Image>().sprite.name == "Rabbit1")
        {
            transform.Find($"SkeletonGraphic (HospitalAnimal)").localPosition = new Vector2(-1.5f, -103);
        }
        if (GetComponent<Image>().sprite.name == "Rabbit2")
        {
            transform.Find($"SkeletonGraphic (HospitalAnimal)").localPosition = new Vector2(-1.5f, -103);
        }
        if (GetComponent<Image>().sprite.name == "Seagull")
        {
            transform.Find($"SkeletonGraphic (HospitalAnimal)").localPosition = new Vector2(-0.5f, -105);
        }
        if (GetComponent<Image>().sprite.name == "Turtle")
        {
            transform.Find($"SkeletonGraphic (HospitalAnimal)").localPosition = new Vector2(-1.5f, -105);
        }

        // Sets the price colour and button from the current gold before the tooltip is built.
        CheckIfAffordable();

        // The name is shown in white, followed by a line break and the description.
        GetComponent<ReactToPointer>().TooltipMessage = FormatTooltipMessage("<color=white>" + localizedAnimalName + "</color><br>" + localizedDescription);
    }

    private static string FormatTooltipMessage(string message)
    {
        // The && keeps SteamUtils from being called unless SteamManager reports it is initialized;
        // only on a Steam Deck is the text scaled to 120%.
        if (SteamManager.Initialized && Steamworks.SteamUtils.IsSteamRunningOnSteamDeck())
        {
            return "<size=120%>" + message;
        }
        return message;
    }

    public void Donate()
    {
        // Short gold does nothing; equal gold is enough and leaves zero.
        if (GameManagerTB.Instance.goldAmount >= animal.Donation)
        {
            GameManagerTB.Instance.totalNumOfDonationsMadeHospital++;
            // Equality fires the achievement once, on exactly the 25th donation.
            if (GameManagerTB.Instance.totalNumOfDonationsMadeHospital == 25)
            {
                SteamAchievementManager.Instance.Achieve("ach49");
            }
            // The indicator shows the negative amount before the gold is reduced.
            GameManagerTB.Instance.DisplayInPlaceGoldChangeIndicator(-animal.Donation, transform, 1f, true);
            GameManagerTB.Instance.goldAmount -= animal.Donation;
            GameManagerTB.Instance.UpdateGoldAmountText();

            // One ticket per donation arrives 0.6 s after the gold drop.
            LeanTween.delayedCall(0.6f, 
                () =>
                {
                    GameManagerTB.Instance.ticketAmount++;
                    GameManagerTB.Instance.DisplayInPlaceTicketChangeIndicator(1, transform, 1f);
                    GameManagerTB.Instance.UpdateTicketAmountText();
                });

            // Disabled here and kept off afterwards by Update through didDonate.
            donationText.transform.parent.GetComponent<Button>().interactable = false;
            didDonate = true;

            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("BuySomething").GetComponent<AudioSource>());

            // Gold has dropped, so every other spawned card that hasn't donated rechecks
            // affordability. Empty spawn points, children without this component and clones named
            // EmptyAnimalCareUnit(Clone) are skipped, and this card is skipped too because
            // didDonate is already true.
            foreach (Transform spawnPoint in HospitalManager.Instance.spawnPoints)
            {
                if (spawnPoint.childCount != 0)
                {
                    if (spawnPoint.GetChild(0).GetComponent<AnimalCareUnitInfo>() != null)
                    {
                        if (spawnPoint.GetChild(0).GetComponent<AnimalCareUnitInfo>().didDonate == false)
                        {
                            if (spawnPoint.GetChild(0).name != "EmptyAnimalCareUnit(Clone)")
                            {
                                spawnPoint.GetChild(0).GetComponent<AnimalCareUnitInfo>().CheckIfAffordable();
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// A donation strictly above the gold darkens the price to brown and disables the button.
    /// Otherwise the text turns black and the child named DonationButton is enabled.
    /// </summary>
    public void CheckIfAffordable()
    {
        if (animal.Donation > GameManagerTB.Instance.goldAmount)
        {
            donationText.color = new Color32(80, 32, 17, 255);
            donationText.transform.parent.GetComponent<Button>().interactable = false;

            return;
        }

        donationText.color = new Color32(0, 0, 0, 255);
        transform.Find("DonationButton").GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// While the map or the nurse greeting is open, both the tooltip and the donation button are
    /// turned off, checked by name every frame; otherwise the button follows the donation and the gold.
    /// </summary>
    private void Update()
    {
        // GameObject.Find only sees active objects, so the check ends as soon as those panels are
        // deactivated or destroyed.
        if (GameObject.Find("Map(Clone)") != null || GameObject.Find("NurseGreetingMessage(Clone)") != null)
        {
            GetComponent<ReactToPointer>().enabled = false;
            transform.Find("DonationButton").GetComponent<Button>().interactable = false;
        }
        else
        {
            GetComponent<ReactToPointer>().enabled = true;
            // Stays off once donated, or while the donation is more than the gold.
            transform.Find("DonationButton").GetComponent<Button>().interactable = !didDonate && animal.Donation <= GameManagerTB.Instance.goldAmount;
        }
    }
}
