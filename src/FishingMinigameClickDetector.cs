/*
 * Handles the click that drops the hook while it sweeps the rail, then runs the catch as nested
 * tween callbacks. An empty Hook object settles the fish, returns the hook and reopens the
 * buttons. Otherwise the caught fish's parts fly out, its reward is paid, it is returned to an
 * empty spot, and all spots are sunk and respawned. isCatchingFish stays set from the drop to the
 * end of either branch, so clicks in between are ignored.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public class FishingMinigameClickDetector : MonoBehaviour, IPointerClickHandler
{
    public GameObject hook;
    public bool isCatchingFish = false;

    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks count only while the rail ping-pong from StartMinigame is running and no catch is
        // already under way.
        if (LeanTween.isTweening(hook) == true && isCatchingFish == false)
        {
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("FishingPole").GetComponent<AudioSource>());
            isCatchingFish = true;
            // Cancelling first stops the rail loop from fighting the drop tween.
            LeanTween.cancel(hook);
            LeanTween.moveY(hook, -3f, 0.5f).setOnComplete(() =>
            {
                LeanTween.moveY(hook, 4, 0.5f).setOnComplete(() =>
                {
                    // Whether a fish was caught is read from the children of the object named Hook
                    // after the hook rises.
                    if (GameObject.Find("Hook").transform.childCount == 0)
                    {
                        foreach (var fishSpot in FishingMinigameManager.Instance.fishSpots.Where(x => x.transform.childCount > 0).ToList())
                        {
                            // Each fish's ping-pong bob is cancelled before easing it back to
                            // local y 0, or the loop would keep moving it.
                            LeanTween.cancel(fishSpot.transform.GetChild(0).gameObject);
                            LeanTween.moveLocalY(fishSpot.transform.GetChild(0).gameObject, 0, 0.25f);
                        }
                        LeanTween.move(hook, FishingMinigameManager.Instance.railStart.position, 0.5f).setOnComplete(() =>
                        {
                            isCatchingFish = false;
                            GameObject.Find("PlayButton").GetComponent<UnityEngine.UI.Button>().interactable = true;
                            BeachFairManager.Instance.mapButton.GetComponent<UnityEngine.UI.Button>().interactable = true;
                        });
                        return;
                    }
                    foreach (var fishPart in GameObject.Find("Hook").transform.GetChild(0).GetComponentsInChildren<FishPart>())
                    {
                        fishPart.MoveToTarget();
                    }
                    // The wait is 0.2 s per FishPart, e.g. three parts give 0.6 s, which matches
                    // the slowest part's move when the parts are named 1 to 3.
                    LeanTween.delayedCall(0.2f * GameObject.Find("Hook").transform.GetChild(0).GetComponentsInChildren<FishPart>().Length, () =>
                    {
                        GameObject.Find("BeachFair").GetComponent<BeachFairManager>().confetti.freeze = false;
                        GameObject.Find("BeachFair").GetComponent<BeachFairManager>().confetti.AnimationState.SetAnimation(0, "animation", false);
                        // Child 1 of the caught object carries the Fish reward; the same value is
                        // shown, added to the gold total and then redrawn.
                        GameManagerTB.Instance.DisplayInPlaceGoldChangeIndicator(GameObject.Find("Hook").transform.GetChild(0).GetChild(1).GetComponent<Fish>().rewardValue, GameObject.Find("Hook").transform.GetChild(0), 1f, true);
                        GameManagerTB.Instance.goldAmount += GameObject.Find("Hook").transform.GetChild(0).GetChild(1).GetComponent<Fish>().rewardValue;
                        GameManagerTB.Instance.UpdateGoldAmountText();
                    });
                    // Starts 0.5 s after the reward, so the payout plays out before the hook dips
                    // again.
                    LeanTween.delayedCall(0.2f * GameObject.Find("Hook").transform.GetChild(0).GetComponentsInChildren<FishPart>().Length + 0.5f, () =>
                    {
                        LeanTween.moveY(hook, -3f, 0.5f).setOnComplete(() =>
                        {
                            // Destroy is deferred to the end of the frame, so GetChild(1) below
                            // still finds the Fish object at the same index.
                            Destroy(GameObject.Find("Hook").transform.GetChild(0).GetChild(0).gameObject);

                            // The first spot with no child receives the caught object, which then
                            // becomes that spot's child 0 for the tween below.
                            Transform fishSpotTrm = FishingMinigameManager.Instance.fishSpots.Where(x => x.transform.childCount == 0).FirstOrDefault().transform;
                            Debug.Log(fishSpotTrm.name);

                            GameObject.Find("Hook").transform.GetChild(0).GetChild(1).GetComponent<CapsuleCollider2D>().enabled = false;
                            GameObject.Find("Hook").transform.GetChild(0).SetParent(fishSpotTrm);
                            LeanTween.moveLocalY(fishSpotTrm.GetChild(0).gameObject, 0, 0.25f);

                            LeanTween.moveY(hook, 4, 0.5f).setOnComplete(() =>
                            {
                                LeanTween.move(hook, FishingMinigameManager.Instance.railStart.position, 0.5f).setOnComplete(() =>
                                {
                                    foreach (var fishSpot in FishingMinigameManager.Instance.fishSpots)
                                    {
                                        // Every spot's fish sinks to -125 and is destroyed.
                                        // SpawnFish then refills the spots at -125 so the new fish
                                        // can rise. The bob loop is cancelled first, as above.
                                        LeanTween.cancel(fishSpot.transform.GetChild(0).gameObject);
                                        LeanTween.moveLocalY(fishSpot.transform.GetChild(0).gameObject, -125, 0.5f).setEaseInBack().setOnComplete(() =>
                                        {
                                            // foreach gives each lambda its own fishSpot, so each
                                            // callback destroys the fish of the spot it sank.
                                            Destroy(fishSpot.transform.GetChild(0).gameObject);
                                        });
                                    }
                                    // 0.7 s outlasts the 0.5 s sink, so the destroyed fish are
                                    // gone and SpawnFish finds the spots empty.
                                    LeanTween.delayedCall(0.7f, () =>
                                    {
                                        // The flag makes SpawnFish place new fish at local y -125
                                        // so they rise from below.
                                        FishingMinigameManager.Instance.isResettingFish = true;
                                        FishingMinigameManager.Instance.SpawnFish();
                                        foreach (var fishSpot in FishingMinigameManager.Instance.fishSpots)
                                        {
                                            LeanTween.moveLocalY(fishSpot.transform.GetChild(0).gameObject, 0, 0.5f).setEaseOutBack();
                                        }
                                        // Waits out the 0.5 s rise before clearing both flags and
                                        // reopening the play and map buttons.
                                        LeanTween.delayedCall(0.6f, () =>
                                        {
                                            FishingMinigameManager.Instance.isResettingFish = false;
                                            isCatchingFish = false;
                                            GameObject.Find("PlayButton").GetComponent<UnityEngine.UI.Button>().interactable = true;
                                            BeachFairManager.Instance.mapButton.GetComponent<UnityEngine.UI.Button>().interactable = true;

                                        });
                                    });
                                });
                            });
                        });
                    });
                });
            });
        }
    }
}
