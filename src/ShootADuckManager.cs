/*
 * Runs one paid round of a duck shooting gallery. PlayButtonOnClick spends a ticket, counts the
 * game toward two achievements, locks the play and map buttons and starts the round coroutine;
 * with no tickets it plays an error sound and shows a single no-tickets message. The coroutine
 * flips random ducks up and down over ten waves, setting each duck's DuckTarget flags only when
 * its flip tween completes, then lowers every duck and unlocks the buttons.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShootADuckManager : MonoBehaviour
{
    public List<Transform> ducks = new List<Transform>();

    public void PlayButtonOnClick()
    {
        if (GameManagerTB.Instance.ticketAmount > 0)
        {
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("ClickGeneral").GetComponent<AudioSource>());
            GameManagerTB.Instance.DisplayInPlaceTicketChangeIndicator(-1, GetComponent<Button>().transform, 1f);
            GameManagerTB.Instance.ticketAmount -= 1; // Decrease ticket count by 1

            GameManagerTB.Instance.totalNumOfBeachFairGamesPlayed++;
            // Both checks run on every play once a threshold has been reached, so Achieve is
            // called again on each later game.
            if (GameManagerTB.Instance.totalNumOfBeachFairGamesPlayed >= 15)
            {
                SteamAchievementManager.Instance.Achieve("ach43");
            }
            if (GameManagerTB.Instance.totalNumOfBeachFairGamesPlayed >= 50)
            {
                SteamAchievementManager.Instance.Achieve("ach51");
            }

            BeachFairManager.Instance.mapButton.GetComponent<Button>().interactable = false;

            GameManagerTB.Instance.UpdateTicketAmountText();
            StartCoroutine(ShotADuckCoroutine());
        }
        else
        {
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("UINegative").GetComponent<AudioSource>());

            // The message is looked up by its instantiated name so repeated clicks with no tickets
            // don't stack copies.
            if (GameObject.Find("YouHaveNoTicketsMessagePrefab(Clone)") == null)
            {
                Instantiate(GameManagerTB.Instance.youHaveNoItemsTicketsMessagePrefab, GameObject.Find("BeachFair").transform);
            }
        }


    }

    IEnumerator ShotADuckCoroutine()
    {
        GetComponent<Button>().interactable = false;

        for (int i = 0; i < 10; i++)
        {
            // Each of the ten waves waits 1 to 2 seconds, so the waves of a round take about 10 to
            // 20 seconds in all.
            yield return new WaitForSeconds(Random.Range(1f, 2f));
            // The int overload excludes the upper bound, so each wave tries to raise 1 to 3 ducks.
            int ducksToRaise = Random.Range(1, 4);
            // Counted before this wave's raises, from ducks that are up and not tweening; with 4
            // such ducks this gives 1 to 3. Ducks raised in this wave are still tweening, so they
            // can't be lowered in the same wave.
            int ducksToLower = Random.Range(1, ducks.Where(duck => duck.GetComponent<DuckTarget>().isUp && !LeanTween.isTweening(duck.gameObject)).ToList().Count);

            for (int j = 0; j < ducksToRaise; j++)
            {
                // When no duck is both down and idle the pick is skipped, so a wave can raise
                // fewer ducks than ducksToRaise.
                if(ducks.Where(duck => duck.GetComponent<DuckTarget>().isUp == false && !LeanTween.isTweening(duck.gameObject)).ToList().Count == 0)
                {
                }
                else
                {
                    // The pool is rebuilt for every pick; the duck just chosen now has a running
                    // tween and drops out of it, so no duck is picked twice in one wave.
                    Transform randomDuck = ducks.Where(duck => duck.GetComponent<DuckTarget>().isUp == false && !LeanTween.isTweening(duck.gameObject)).ToList()[Random.Range(0, ducks.Where(duck => duck.GetComponent<DuckTarget>().isUp == false && !LeanTween.isTweening(duck.gameObject)).ToList().Count)];
                    LeanTween.rotateX(randomDuck.gameObject, 0, 0.25f).setOnComplete(() =>
                    {

                        // A duck becomes shootable only after the flip finishes; until then it
                        // counts as neither up nor down for the filters above.
                        randomDuck.GetComponent<DuckTarget>().canBeShot = true;
                        randomDuck.GetComponent<DuckTarget>().alreadyShot = false;
                        randomDuck.GetComponent<DuckTarget>().isUp = true;

                    });
                }

            }


            for (int k = 0; k < ducksToLower; k++)
            {
                if (ducks.Where(duck => duck.GetComponent<DuckTarget>().isUp && !LeanTween.isTweening(duck.gameObject)).ToList().Count == 0)
                {

                }
                else
                {
                    Transform randomDuck = ducks.Where(duck => duck.GetComponent<DuckTarget>().isUp && !LeanTween.isTweening(duck.gameObject)).ToList()[Random.Range(0, ducks.Where(duck => duck.GetComponent<DuckTarget>().isUp && !LeanTween.isTweening(duck.gameObject)).ToList().Count)];
                    // Rotating to 80 degrees lays the duck flat; as with raising, its flags change
                    // only when the tween completes.
                    LeanTween.rotateX(randomDuck.gameObject, 80, 0.25f).setOnComplete(() =>
                    {

                    randomDuck.GetComponent<DuckTarget>().canBeShot = false;
                    randomDuck.GetComponent<DuckTarget>().alreadyShot = true;
                    randomDuck.GetComponent<DuckTarget>().isUp = false;

                });
                }

            }
        }

        // This waits as long as one 0.25 s raise tween. A duck still rising or falling when it
        // ends has its tween stopped and is lowered too, so none stays raised.
        LeanTween.delayedCall(0.25f, () =>
        {
            foreach (var duck in ducks.Where(f => f.GetComponent<DuckTarget>().isUp || LeanTween.isTweening(f.gameObject)).ToList())
            {
                LeanTween.cancel(duck.gameObject);
                LeanTween.rotateX(duck.gameObject, 80, 0.25f).setOnComplete(() =>
                {

                    duck.GetComponent<DuckTarget>().canBeShot = false;
                    duck.GetComponent<DuckTarget>().alreadyShot = true;
                    duck.GetComponent<DuckTarget>().isUp = false;

                });
            }

            GetComponent<Button>().interactable = true;
            BeachFairManager.Instance.mapButton.GetComponent<Button>().interactable = true;
            GameObject.Find("BeachFair").GetComponent<BeachFairManager>().confetti.freeze = false;
            GameObject.Find("BeachFair").GetComponent<BeachFairManager>().confetti.AnimationState.SetAnimation(0, "animation", false);
        });
    }
}
