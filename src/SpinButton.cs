/*
 * Spins whichever wheel-of-fortune minigame is in the scene, the regular one or the tutorial one,
 * when the button is pressed. It then registers a spin-end callback on that wheel. The callback
 * closes the loop object, restarts the fair's confetti, re-enables the map button, pays out the
 * landed piece's gold amount, and floats a reward indicator up from the reward spot. Both wheel
 * versions get the same callback.
 */
using EasyUI.PickerWheelUI;
using UnityEngine;
using UnityEngine.EventSystems;

public class SpinButton : MonoBehaviour
{
    public void Spin()
    {
        // Each wheel is checked on its own, so if both clones are present, both spin.
        if (GameObject.Find("WheelOfFortuneMinigame(Clone)") != null)
        {
            GameObject.Find("WheelOfFortuneMinigame(Clone)").GetComponent<PickerWheel>().Spin();
        }
        if (GameObject.Find("WheelOfFortuneMinigameTutorialVersion(Clone)") != null)
        {
            GameObject.Find("WheelOfFortuneMinigameTutorialVersion(Clone)").GetComponent<PickerWheel>().Spin();
        }

        if (GameObject.Find("WheelOfFortuneMinigame(Clone)") != null)
        {
            GameObject.Find("WheelOfFortuneMinigame(Clone)").GetComponent<PickerWheel>().OnSpinEnd(wheelPiece =>
            {
                // The payout first removes the loop object, unfreezes the confetti, makes the map
                // button clickable again and plays the confetti animation once.
                Destroy(GameObject.Find("WheelOfFortuneLoop(Clone)"));

                GameObject.Find("BeachFair").GetComponent<BeachFairManager>().confetti.freeze = false;

                BeachFairManager.Instance.mapButton.GetComponent<UnityEngine.UI.Button>().interactable = true;

                GameObject.Find("BeachFair").GetComponent<BeachFairManager>().confetti.AnimationState.SetAnimation(0, "animation", false);

                // Gold is added before the text refresh so that the display shows the new total.
                GameManagerTB.Instance.goldAmount += wheelPiece.Amount;
                GameManagerTB.Instance.UpdateGoldAmountText();

                // The indicator is parented to the reward spot and sized 100×100. For example, a
                // piece with Amount 50 shows "+ 50" in light green.
                var goldChangeIndicatorInstance = Instantiate(GameManagerTB.Instance.goldChangeIndicatorInPlacePrefab, GameObject.Find("WheelOfFortuneRewardSpot").transform);
                goldChangeIndicatorInstance.GetComponent<RectTransform>().sizeDelta = new Vector2(100f, 100f);
                goldChangeIndicatorInstance.transform.GetChild(0).GetComponent<TMPro.TMP_Text>().text = "+ " + wheelPiece.Amount.ToString();
                goldChangeIndicatorInstance.transform.GetChild(0).GetComponent<TMPro.TMP_Text>().color = new Color32(158, 255, 176, 255);

                // The indicator moves to local y 3 over 0.5 s, and then FadeAndDestroy removes it,
                // so the prefab must carry FadeAndDestroyObject.
                LeanTween.moveLocalY(goldChangeIndicatorInstance, 3f, 0.5f).setOnComplete(() =>
                {
                    goldChangeIndicatorInstance.GetComponent<FadeAndDestroyObject>().FadeAndDestroy();
                });
            });
        }

        if (GameObject.Find("WheelOfFortuneMinigameTutorialVersion(Clone)") != null)
        {
            // The tutorial wheel gets a callback identical to the regular one, with the same
            // payout and indicator steps.
            GameObject.Find("WheelOfFortuneMinigameTutorialVersion(Clone)").GetComponent<PickerWheel>().OnSpinEnd(wheelPiece =>
            {
                Destroy(GameObject.Find("WheelOfFortuneLoop(Clone)"));

                GameObject.Find("BeachFair").GetComponent<BeachFairManager>().confetti.freeze = false;

                BeachFairManager.Instance.mapButton.GetComponent<UnityEngine.UI.Button>().interactable = true;

                GameObject.Find("BeachFair").GetComponent<BeachFairManager>().confetti.AnimationState.SetAnimation(0, "animation", false);

                GameManagerTB.Instance.goldAmount += wheelPiece.Amount;
                GameManagerTB.Instance.UpdateGoldAmountText();

                var goldChangeIndicatorInstance = Instantiate(GameManagerTB.Instance.goldChangeIndicatorInPlacePrefab, GameObject.Find("WheelOfFortuneRewardSpot").transform);
                goldChangeIndicatorInstance.GetComponent<RectTransform>().sizeDelta = new Vector2(100f, 100f);
                goldChangeIndicatorInstance.transform.GetChild(0).GetComponent<TMPro.TMP_Text>().text = "+ " + wheelPiece.Amount.ToString();
                goldChangeIndicatorInstance.transform.GetChild(0).GetComponent<TMPro.TMP_Text>().color = new Color32(158, 255, 176, 255);

                LeanTween.moveLocalY(goldChangeIndicatorInstance, 3f, 0.5f).setOnComplete(() =>
                {
                    goldChangeIndicatorInstance.GetComponent<FadeAndDestroyObject>().FadeAndDestroy();
                });
            });
        }
    }
}
