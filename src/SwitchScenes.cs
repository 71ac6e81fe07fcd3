/*
 * Handles clicks on a map Button and sends the player on, where the clicked GameObject's name
 * decides the destination. Each case does one of three things: it asks GameManagerTB to switch
 * from currentScene to a destination parent, it opens a panel or confirmation on the map, or it
 * plays a negative sound and shows a locked message.
 * GameManagerTB.Instance.isSceneTransitionInProgress is a shared lock. A click is ignored while
 * the lock is set, it is set before the switch, and the refusal paths clear it again. Unlock
 * checks read shared state: the day, demo mode, cleaned pollutant IDs, owned law upgrade IDs and
 * counter item IDs.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;

/// <summary>
/// Goes on a GameObject that also carries a Button. No serialized field picks the destination; the
/// GameObject's exact name does, so renaming the object in the scene changes which case runs. A
/// name with no matching case reaches the empty default.
/// </summary>
public class SwitchScenes : MonoBehaviour
{

    /// <summary>
    /// Registers SceneTransition as the click listener once, at startup. A Button must be on this
    /// same GameObject for AddListener to succeed.
    /// </summary>
    void Start()
    {
        Button button = GetComponent<Button>();
        button.onClick.AddListener(SceneTransition);
    }

    /// <summary>
    /// Runs on each click. The lock test and the lock set both happen before the switch. Because of
    /// that, a click that arrives while an earlier transition or confirmation panel is still
    /// pending does nothing at all.
    /// </summary>
    void SceneTransition()
    {
        if (GameManagerTB.Instance.isSceneTransitionInProgress == false)
        {
            // From here on, every branch that neither starts a scene switch nor leaves a panel
            // open must reset this flag itself. Otherwise later clicks stay blocked.
            GameManagerTB.Instance.isSceneTransitionInProgress = true;

            // Names are compared exactly and case-sensitively, and they mix styles ("Beach Fair",
            // "TownSquare", "Island1"). The scene objects must therefore be named character for
            // character as written here.
            switch (transform.name)
            {
                case "Beach":
                    // There are two routes. On day 1, with the TutorialManagerTB on GameCanvas
                    // enabled, the beach opens directly. Otherwise the player must confirm
                    // starting a new day first. This route needs a GameObject named GameCanvas
                    // with that component.
                    if (GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().enabled && GameManagerTB.Instance.day == 1)
                    {
                        GameManagerTB.Instance.SceneTransition(GameManagerTB.Instance.currentScene, GameManagerTB.Instance.beachParent);
                        // Set only on this direct tutorial route. The confirmation route instead
                        // hands the choice to NewDayWarningPanel through its destination field.
                        GameManagerTB.Instance.isProceedingToNextDay = true;
                    }
                    else
                    {
                        // The lock is deliberately left set on this route while the confirmation
                        // panel is open; nothing in this branch clears it.
                        GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UIBoxAppear").GetComponent<AudioSource>());
                        // Parented under Map(Clone) so it overlays the map. The CanvasGroup is
                        // then tweened from the prefab's own alpha up to 1 over 0.25 s.
                        GameObject newDayWarningMessage = Instantiate(GameManagerTB.Instance.newDayWarningMessagePrefab, GameObject.Find("Map(Clone)").transform);
                        LeanTween.alphaCanvas(newDayWarningMessage.GetComponent<CanvasGroup>(), 1f, 0.25f);
                        // GetChild(0) expects the NewDayWarningPanel component on the prefab
                        // root's first child. The destination string tells that panel which place
                        // was clicked.
                        newDayWarningMessage.transform.GetChild(0).GetComponent<NewDayWarningPanel>().destination = "Beach";
                    }
                    break;
                   
                case "Beach Fair":
                    // No unlock condition applies. The lock stays set after the switch is
                    // requested.
                    GameManagerTB.Instance.SceneTransition(GameManagerTB.Instance.currentScene, GameManagerTB.Instance.beachFairParent);
                    break;

                case "LAW Store":
                    // In demo builds the store is refused with the full-game message. The lock is
                    // cleared so that another map button can be clicked right away.
                    if (DemoManager.instance.IsDemo() == true)
                    {
                        GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UINegative").GetComponent<AudioSource>());
                        GameManagerTB.Instance.DisplayWarningMessage(GameManagerTB.Instance.availableInFullGameMessagePrefab, transform, 1f, 0.5f);
                        GameManagerTB.Instance.isSceneTransitionInProgress = false;

                    }
                    else {
                        // The store opens only when all four IDs 2001, 2002, 2003 and 2004 are in
                        // pollutantsCleaned. For example, with 2001–2003 cleaned but 2004 missing,
                        // the unlock message is shown instead.
                        if (GameManagerTB.Instance.pollutantsCleaned.Contains(2001) &&
                        GameManagerTB.Instance.pollutantsCleaned.Contains(2002) &&
                        GameManagerTB.Instance.pollutantsCleaned.Contains(2003) &&
                        GameManagerTB.Instance.pollutantsCleaned.Contains(2004))
                        {
                            GameManagerTB.Instance.SceneTransition(GameManagerTB.Instance.currentScene, GameManagerTB.Instance.lawStoreParent);
                        }
                        else
                        {
                            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UINegative").GetComponent<AudioSource>());
                            // The message is parented to this button, not to the map, so it
                            // appears over the clicked place. Scale and rotation are reset so it
                            // shows at the button's own scale and orientation, whatever values the
                            // prefab stored.
                            GameObject unlocksOnDayXWarningMessage = Instantiate(GameManagerTB.Instance.lawStoreUnlockMessagePrefab, transform);
                            // The localized unlock text is used as-is. Unlike the day-based
                            // messages, it gets no "$" substitution.
                            unlocksOnDayXWarningMessage.GetComponent<TMPro.TMP_Text>().text = GameManagerTB.Instance.localizedLawStoreUnlockText;
                            unlocksOnDayXWarningMessage.transform.localScale = Vector3.one;
                            unlocksOnDayXWarningMessage.transform.localRotation = Quaternion.identity;
                            // Delay of 0.1f before showing the game object and moving it up for 1 second
                            LeanTween.delayedCall(0.1f, () =>
                            {
                                // The prefab must carry both a CanvasGroup and a
                                // FadeAndDestroyObject. Both are fetched only when these callbacks
                                // run, 0.1 s and about 1.1 s after the click. The alpha jumps
                                // straight to 1 here with no fade-in.
                                CanvasGroup canvasGroup = unlocksOnDayXWarningMessage.GetComponent<CanvasGroup>();

                                // Show the game object
                                canvasGroup.alpha = 1f;

                                // Move the game object to local y 3
                                LeanTween.moveLocalY(unlocksOnDayXWarningMessage, 3, 1f).setOnComplete(() =>
                                {
                                    // Fade out and destroy after the movement is complete
                                    unlocksOnDayXWarningMessage.GetComponent<FadeAndDestroyObject>().FadeAndDestroy();
                                });
                            });
                        }
                        // Cleared on both branches, including right after SceneTransition is
                        // requested. The map therefore accepts clicks again as soon as this method
                        // returns.
                        GameManagerTB.Instance.isSceneTransitionInProgress = false; 
                    }
                    break;

                case "Electronics Store":
                    // The unlock threshold is day 3. On day 2 the message is shown; from day 3 on
                    // the store opens.
                    if (GameManagerTB.Instance.day >= 3) 
                    { 
                        GameManagerTB.Instance.SceneTransition(GameManagerTB.Instance.currentScene, GameManagerTB.Instance.electronicsStoreParent);
                    }
                    else
                    {
                        GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UINegative").GetComponent<AudioSource>());
                        // Built the same way as the LAW Store message: parented to the button,
                        // with local scale and rotation reset.
                        GameObject unlocksOnDayXWarningMessage = Instantiate(GameManagerTB.Instance.unlocksOnDayXWarningMessagePrefab, transform);
                        // Every "$" in the localized template is replaced by the unlock day. For
                        // example, a template containing "day $" reads "day 3".
                        unlocksOnDayXWarningMessage.GetComponent<TMPro.TMP_Text>().text = GameManagerTB.Instance.localizedUnlocksOnDayXText.Replace("$", "3");
                        unlocksOnDayXWarningMessage.transform.localScale = Vector3.one;
                        unlocksOnDayXWarningMessage.transform.localRotation = Quaternion.identity;
                        // Delay of 0.1f before showing the game object and moving it up for 1 second
                        LeanTween.delayedCall(0.1f, () =>
                        {
                            CanvasGroup canvasGroup = unlocksOnDayXWarningMessage.GetComponent<CanvasGroup>();

                            // Show the game object
                            canvasGroup.alpha = 1f;

                            // Move the game object to local y 3
                            LeanTween.moveLocalY(unlocksOnDayXWarningMessage, 3, 1f).setOnComplete(() =>
                            {
                                // Fade out and destroy after the movement is complete
                                unlocksOnDayXWarningMessage.GetComponent<FadeAndDestroyObject>().FadeAndDestroy();
                            });
                        });
                    }
                    // Cleared whichever branch ran, the same as in the LAW Store case.
                    GameManagerTB.Instance.isSceneTransitionInProgress = false;
                    break;

					
                case "Workshop":
                    // "Workshop" maps to homeParent. The separate "Home" case below uses
                    // playerHomeParent.
                    GameManagerTB.Instance.SceneTransition(GameManagerTB.Instance.currentScene, GameManagerTB.Instance.homeParent);
                    break;

                case "Shop":
                    // Only one stall is allowed per day. For example, lastInteractedDayStore 4 on
                    // day 4 is refused, while on day 5 the check moves on to the counter items.
                    if (GameManagerTB.Instance.lastInteractedDayStore == GameManagerTB.Instance.day)
                    {
                        // This message is shown as instantiated, with no sound and no fade call,
                        // unlike the other refusals.
                        Instantiate(GameManagerTB.Instance.youHaveAlreadySetUpStallMessagePrefab, GameObject.Find("Map(Clone)").transform);
                        GameManagerTB.Instance.isSceneTransitionInProgress = false;
                    }
                    else
                    {
                        // At least one item ID must be on the counter. With Count 0, the negative
                        // sound plays and the no-items message appears.
                        if (GameManagerTB.Instance.itemsOnTheCounterIDs.Count > 0)
                        {
                            // The lock stays set on this route after the store switch is
                            // requested.
                            GameManagerTB.Instance.SceneTransition(GameManagerTB.Instance.currentScene, GameManagerTB.Instance.storeParent);
                        }
                        else
                        {
                            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UINegative").GetComponent<AudioSource>());
                            Instantiate(GameManagerTB.Instance.youHaveNoItemsToSellMessagePrefab, GameObject.Find("Map(Clone)").transform);
                            GameManagerTB.Instance.isSceneTransitionInProgress = false;
                        }
						
                    }
                    break;

                case "Upgrade Shop":
                    // No unlock condition applies, and the lock stays set. The destination is
                    // diyStoreParent.
                    GameManagerTB.Instance.SceneTransition(GameManagerTB.Instance.currentScene, GameManagerTB.Instance.diyStoreParent);
                    break;
					
				case "Home":
                    // Demo builds are refused here the same way as for the LAW Store, with the
                    // lock cleared.
                    if (DemoManager.instance.IsDemo() == true)
                    {
                        GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UINegative").GetComponent<AudioSource>());
                        GameManagerTB.Instance.DisplayWarningMessage(GameManagerTB.Instance.availableInFullGameMessagePrefab, transform, 1f, 0.5f);
                        GameManagerTB.Instance.isSceneTransitionInProgress = false;

                    }
                    else
                    {
                        // This is the only outcome in full builds; there is no day or progress
                        // check.
                        GameManagerTB.Instance.SceneTransition(GameManagerTB.Instance.currentScene, GameManagerTB.Instance.playerHomeParent);
                    }
                    break;

                case "Hospital":
                    // Demo builds are refused before any progress check runs.
                    if (DemoManager.instance.IsDemo() == true)
                    {
                        GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UINegative").GetComponent<AudioSource>());
                        GameManagerTB.Instance.DisplayWarningMessage(GameManagerTB.Instance.availableInFullGameMessagePrefab, transform, 1f, 0.5f);
                        GameManagerTB.Instance.isSceneTransitionInProgress = false;

                    }
                    else
                    {
                        // The same all-four rule as the LAW Store, but with the next four IDs. The
                        // hospital opens only when 2005, 2006, 2007 and 2008 are all cleaned.
                        if (GameManagerTB.Instance.pollutantsCleaned.Contains(2005) &&
                        GameManagerTB.Instance.pollutantsCleaned.Contains(2006) &&
                        GameManagerTB.Instance.pollutantsCleaned.Contains(2007) &&
                        GameManagerTB.Instance.pollutantsCleaned.Contains(2008))
                        {
                            GameManagerTB.Instance.SceneTransition(GameManagerTB.Instance.currentScene, GameManagerTB.Instance.hospitalParent);
                        }
                        else
                        {
                            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UINegative").GetComponent<AudioSource>());
                            // Uses its own prefab and localized text. Apart from that, the message
                            // is built and animated exactly like the LAW Store one.
                            GameObject unlocksOnDayXWarningMessage = Instantiate(GameManagerTB.Instance.hospitalUnlockMessagePrefab, transform);
                            unlocksOnDayXWarningMessage.GetComponent<TMPro.TMP_Text>().text = GameManagerTB.Instance.localizedHospitalUnlockText;
                            unlocksOnDayXWarningMessage.transform.localScale = Vector3.one;
                            unlocksOnDayXWarningMessage.transform.localRotation = Quaternion.identity;
                            // Delay of 0.1f before showing the game object and moving it up for 1 second
                            LeanTween.delayedCall(0.1f, () =>
                            {
                                CanvasGroup canvasGroup = unlocksOnDayXWarningMessage.GetComponent<CanvasGroup>();

                                // Show the game object
                                canvasGroup.alpha = 1f;

                                // Move the game object to local y 3
                                LeanTween.moveLocalY(unlocksOnDayXWarningMessage, 3, 1f).setOnComplete(() =>
                                {
                                    // Fade out and destroy after the movement is complete
                                    unlocksOnDayXWarningMessage.GetComponent<FadeAndDestroyObject>().FadeAndDestroy();
                                });
                            });
                        }
                        // Cleared on both branches, so the map accepts clicks again after this
                        // method returns.
                        GameManagerTB.Instance.isSceneTransitionInProgress = false;
                    }
                    break;

                case "TownSquare":
                    // Demo builds are refused first. The day check applies only to full builds.
                    if (DemoManager.instance.IsDemo() == true)
                    {
                        GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UINegative").GetComponent<AudioSource>());
                        GameManagerTB.Instance.DisplayWarningMessage(GameManagerTB.Instance.availableInFullGameMessagePrefab, transform, 1f, 0.5f);
                        GameManagerTB.Instance.isSceneTransitionInProgress = false;
                    }
                    else
                    {
                        // The unlock threshold is day 10. On day 9 the message shows the template
                        // with "$" replaced by "10".
                        if (GameManagerTB.Instance.day >= 10)
                        {
                            GameManagerTB.Instance.SceneTransition(GameManagerTB.Instance.currentScene, GameManagerTB.Instance.townSquareParent);
                        }
                        else
                        {
                            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UINegative").GetComponent<AudioSource>());
                            GameObject unlocksOnDayXWarningMessage = Instantiate(GameManagerTB.Instance.unlocksOnDayXWarningMessagePrefab, transform);
                            // The same template as the Electronics Store message, filled with 10
                            // instead of 3.
                            unlocksOnDayXWarningMessage.GetComponent<TMPro.TMP_Text>().text = GameManagerTB.Instance.localizedUnlocksOnDayXText.Replace("$", "10");
                            unlocksOnDayXWarningMessage.transform.localScale = Vector3.one;
                            unlocksOnDayXWarningMessage.transform.localRotation = Quaternion.identity;
                            // Delay of 0.1f before showing the game object and moving it up for 1 second
                            LeanTween.delayedCall(0.1f, () =>
                            {
                                CanvasGroup canvasGroup = unlocksOnDayXWarningMessage.GetComponent<CanvasGroup>();

                                // Show the game object
                                canvasGroup.alpha = 1f;

                                // Move the game object to local y 3
                                LeanTween.moveLocalY(unlocksOnDayXWarningMessage, 3, 1f).setOnComplete(() =>
                                {
                                    // Fade out and destroy after the movement is complete
                                    unlocksOnDayXWarningMessage.GetComponent<FadeAndDestroyObject>().FadeAndDestroy();
                                });
                            });
                        }
                        // Cleared whichever branch ran.
                        GameManagerTB.Instance.isSceneTransitionInProgress = false;
                    }
                    break;

                case "Quest Board":
                    // The board itself opens only in full builds; demo builds get the standard
                    // refusal.
                    if (DemoManager.instance.IsDemo() == true)
                    {
                        GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UINegative").GetComponent<AudioSource>());
                        GameManagerTB.Instance.DisplayWarningMessage(GameManagerTB.Instance.availableInFullGameMessagePrefab, transform, 1f, 0.5f);
                        GameManagerTB.Instance.isSceneTransitionInProgress = false;
                    }
                    else
                    {
                        // The quest board opens as an overlay on the map, not as a scene, so the
                        // flag is cleared here and the map stays clickable once it closes.
                        GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("OpenQuestBoard").GetComponent<AudioSource>());
                        GameObject panel = Instantiate(GameManagerTB.Instance.questBoardPanelPrefab, GameObject.Find("Map(Clone)").transform);
                        LeanTween.alphaCanvas(panel.GetComponent<CanvasGroup>(), 1f, 0.25f);
                        GameManagerTB.Instance.isSceneTransitionInProgress = false;
                    }
                    break;

                case "Recycle Bin":
                    // No unlock condition applies, and the lock stays set after the switch is
                    // requested.
                    GameManagerTB.Instance.SceneTransition(GameManagerTB.Instance.currentScene, GameManagerTB.Instance.junkSceneParent);
                    break;

                case "Hotel":
                    // With law upgrade 1304 owned, the owner's lines are skipped. The demolish
                    // panel opens only while didDemolishHotel is false and keeps the flag set until
                    // the demolition ends; the demolished hotel clears it.
                    if (GameManagerTB.Instance.ownedLawUpgrades.Contains(1304))
                    {
                        if (!GameManagerTB.Instance.didDemolishHotel)
                        {
                            // The panel is faded in over the map the same way as the other panels.
                            // No sound plays on this route.
                            GameObject panel = Instantiate(GameManagerTB.Instance.demolishHotelPanelPrefab, GameObject.Find("Map(Clone)").transform);
                            LeanTween.alphaCanvas(panel.GetComponent<CanvasGroup>(), 1f, 0.25f);
                        }
                        else
                        {
                            // The hotel is already demolished with the upgrade owned, so the click
                            // does nothing and just releases the lock.
                            GameManagerTB.Instance.isSceneTransitionInProgress = false;
                        }
                    }
                    else
                    {
                        // The owner's message is instantiated on the map first and then restyled
                        // and filled in. The lock is cleared at the end because no scene changes.
                        GameObject hotelBossMessage = Instantiate(GameManagerTB.Instance.hotelBossMessagePrefab, GameObject.Find("Map(Clone)").transform);
                        int randomHotelBossLineID;
                        if (GameManagerTB.Instance.didHotelOwnerBecomeHippie)
                        {
                            // Random.Range with int arguments excludes the upper bound, so this
                            // picks one of 5007–5011 (five lines).
                            randomHotelBossLineID = UnityEngine.Random.Range(5007, 5012);

                            // Restyles the dialogue box, text colour and timer sprites for this
                            // variant. The prefab's first child must hold the Image plus children
                            // named TutorialText and Timer, and Timer must itself have a child
                            // with an Image.
                            hotelBossMessage.transform.GetChild(0).GetComponent<Image>().sprite = GameManagerTB.Instance.blueThickDialogueBox;
                            hotelBossMessage.transform.GetChild(0).Find("TutorialText").GetComponent<TMPro.TMP_Text>().color = new Color(0.03137255f, 0.2588235f, 0.3098039f);
                            hotelBossMessage.transform.GetChild(0).Find("Timer").GetComponent<Image>().sprite = GameManagerTB.Instance.timerBlue;
                            hotelBossMessage.transform.GetChild(0).Find("Timer").GetChild(0).GetComponent<Image>().sprite = GameManagerTB.Instance.timerBlueInside;
                            // The second child of the message holds the character. It is shrunk to
                            // 0.75 and raised 400 local units, and its z is forced to 0.
                            hotelBossMessage.transform.GetChild(1).transform.localScale = Vector3.one * 0.75f;
                            hotelBossMessage.transform.GetChild(1).transform.localPosition = new Vector3(hotelBossMessage.transform.GetChild(1).transform.localPosition.x, hotelBossMessage.transform.GetChild(1).transform.localPosition.y + 400, 0);
                            // Takes the first asset, in list order, whose name contains
                            // "HotelOwnerHippie". Initialize(true) then rebuilds the
                            // SkeletonGraphic, so the newly assigned asset is the one displayed.
                            hotelBossMessage.transform.GetChild(1).transform.GetChild(0).GetComponent<Spine.Unity.SkeletonGraphic>().skeletonDataAsset = GameManagerTB.Instance.hotelBossSkeletonDataAssets.Where(skeleton => skeleton.name.Contains("HotelOwnerHippie")).FirstOrDefault();
                            hotelBossMessage.transform.GetChild(1).transform.GetChild(0).GetComponent<Spine.Unity.SkeletonGraphic>().Initialize(true);
                        }
                        else
                        {
                            // The upper bound is excluded, so this picks one of 5001–5006 (six
                            // lines).
                            randomHotelBossLineID = UnityEngine.Random.Range(5001, 5007);
                        }

                        // The chosen ID is looked up in hotelBossLines, and the resulting line is
                        // handed to the message's HotelBossMessageInfo.
                        hotelBossMessage.GetComponent<HotelBossMessageInfo>().hotelBossLine = GameManagerTB.Instance.hotelBossLines.GetHotelBossLineById(randomHotelBossLineID);
                        GameManagerTB.Instance.isSceneTransitionInProgress = false;
                    }
                    break;

                case "Island1":
                    if (DemoManager.instance.IsDemo() == true)
                    {
                        GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UINegative").GetComponent<AudioSource>());
                        GameManagerTB.Instance.DisplayWarningMessage(GameManagerTB.Instance.availableInFullGameMessagePrefab, transform, 1f, 0.5f);
                        GameManagerTB.Instance.isSceneTransitionInProgress = false;
                    }
                    else
                    {
                        // Each island needs its own law upgrade: 1301 here, 1302 for Island2 and
                        // 1303 for Island3. With the upgrade, a new-day confirmation opens with
                        // this island as destination and the lock stays set. Without it, the
                        // ranger permit message appears and the lock is cleared.
                        if (GameManagerTB.Instance.ownedLawUpgrades.Contains(1301))
                        {
                            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UIBoxAppear").GetComponent<AudioSource>());
                            GameObject newDayWarningMessage = Instantiate(GameManagerTB.Instance.newDayWarningMessagePrefab, GameObject.Find("Map(Clone)").transform);
                            LeanTween.alphaCanvas(newDayWarningMessage.GetComponent<CanvasGroup>(), 1f, 0.25f);
                            newDayWarningMessage.transform.GetChild(0).GetComponent<NewDayWarningPanel>().destination = "Island1";
                        }
                        else
                        {
                            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UINegative").GetComponent<AudioSource>());
                            GameManagerTB.Instance.DisplayWarningMessage(GameManagerTB.Instance.rangerPermitNeededMessagePrefab, transform, 1f, 0.5f);
                            GameManagerTB.Instance.isSceneTransitionInProgress = false;
                        }
                    } 
                    break;

                case "Island2":
                    if (DemoManager.instance.IsDemo() == true)
                    {
                        GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UINegative").GetComponent<AudioSource>());
                        GameManagerTB.Instance.DisplayWarningMessage(GameManagerTB.Instance.availableInFullGameMessagePrefab, transform, 1f, 0.5f);
                        GameManagerTB.Instance.isSceneTransitionInProgress = false;
                    }
                    else
                    {
                        // Same flow as Island1, gated on upgrade 1302.
                        if (GameManagerTB.Instance.ownedLawUpgrades.Contains(1302))
                        {
                            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UIBoxAppear").GetComponent<AudioSource>());
                            GameObject newDayWarningMessage = Instantiate(GameManagerTB.Instance.newDayWarningMessagePrefab, GameObject.Find("Map(Clone)").transform);
                            LeanTween.alphaCanvas(newDayWarningMessage.GetComponent<CanvasGroup>(), 1f, 0.25f);
                            newDayWarningMessage.transform.GetChild(0).GetComponent<NewDayWarningPanel>().destination = "Island2";
                        }
                        else
                        {
                            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UINegative").GetComponent<AudioSource>());
                            GameManagerTB.Instance.DisplayWarningMessage(GameManagerTB.Instance.rangerPermitNeededMessagePrefab, transform, 1f, 0.5f);
                            GameManagerTB.Instance.isSceneTransitionInProgress = false;
                        }
                    }
                    break;

                case "Island3":
                    if (DemoManager.instance.IsDemo() == true)
                    {
                        GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UINegative").GetComponent<AudioSource>());
                        GameManagerTB.Instance.DisplayWarningMessage(GameManagerTB.Instance.availableInFullGameMessagePrefab, transform, 1f, 0.5f);
                        GameManagerTB.Instance.isSceneTransitionInProgress = false;
                    }
                    else
                    {
                        // Same flow as Island1, gated on upgrade 1303.
                        if (GameManagerTB.Instance.ownedLawUpgrades.Contains(1303))
                        {
                            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UIBoxAppear").GetComponent<AudioSource>());
                            GameObject newDayWarningMessage = Instantiate(GameManagerTB.Instance.newDayWarningMessagePrefab, GameObject.Find("Map(Clone)").transform);
                            LeanTween.alphaCanvas(newDayWarningMessage.GetComponent<CanvasGroup>(), 1f, 0.25f);
                            newDayWarningMessage.transform.GetChild(0).GetComponent<NewDayWarningPanel>().destination = "Island3";
                        }
                        else
                        {
                            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UINegative").GetComponent<AudioSource>());
                            GameManagerTB.Instance.DisplayWarningMessage(GameManagerTB.Instance.rangerPermitNeededMessagePrefab, transform, 1f, 0.5f);
                            GameManagerTB.Instance.isSceneTransitionInProgress = false;
                        }
                    }
                    break;

                case "SeaShellMinigame":
                    // Opens as a panel over the map from day 3 on, and the lock stays set while
                    // the panel is open. No sound is played on the opening route.
                    if (GameManagerTB.Instance.day >= 3) 
                    { 
                        GameObject panel = Instantiate(GameManagerTB.Instance.seaShellMinigamePanelPrefab, GameObject.Find("Map(Clone)").transform);
                        LeanTween.alphaCanvas(panel.GetComponent<CanvasGroup>(), 1f, 0.25f);
                    }
                    else
                    {
                        GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UINegative").GetComponent<AudioSource>());
                        // Filled with day 3, the same as the Electronics Store message.
                        GameObject unlocksOnDayXWarningMessage = Instantiate(GameManagerTB.Instance.unlocksOnDayXWarningMessagePrefab, transform);
                        unlocksOnDayXWarningMessage.GetComponent<TMPro.TMP_Text>().text = GameManagerTB.Instance.localizedUnlocksOnDayXText.Replace("$", "3");
                        unlocksOnDayXWarningMessage.transform.localScale = Vector3.one;
                        unlocksOnDayXWarningMessage.transform.localRotation = Quaternion.identity;
                        // Delay of 0.1f before showing the game object and moving it up for 1 second
                        LeanTween.delayedCall(0.1f, () =>
                        {
                            CanvasGroup canvasGroup = unlocksOnDayXWarningMessage.GetComponent<CanvasGroup>();

                            // Show the game object
                            canvasGroup.alpha = 1f;

                            // Move the game object to local y 3
                            LeanTween.moveLocalY(unlocksOnDayXWarningMessage, 3, 1f).setOnComplete(() =>
                            {
                                // Fade out and destroy after the movement is complete
                                unlocksOnDayXWarningMessage.GetComponent<FadeAndDestroyObject>().FadeAndDestroy();
                            });
                        });
                        // Unlike the Electronics Store case, the clear sits inside this refusal
                        // branch only.
                        GameManagerTB.Instance.isSceneTransitionInProgress = false;
                    }
                    break;

                // Any other name does nothing further.
                default:
                    break;
            }
        }
    }
}
