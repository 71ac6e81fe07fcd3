/*
 * Clickable street musician. The first two clicks bounce a balloon and swap its sprite, each with
 * a sound. The third click sends the balloon into him, hides it, plays a splash and a sad
 * animation, then fades him out 1.25 s later. Clicks made while any balloon tween is running are
 * ignored, which keeps counter in step with the animations. Start begins a shared music track
 * after 0.75 s, and OnDestroy stops it and clears the presence flag on GameManagerTB.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AnnoyingGuitarGuy : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Counts accepted clicks and indexes balloonSprites, so that list needs entries at indices 1
    /// and 2; clicks after the third only increment it.
    /// </summary>
    public int counter;
    public GameObject balloon;
    public Spine.Unity.SkeletonGraphic skeletonGraphic;
    public List<Sprite> balloonSprites;
    public GameObject clickInstruction;

    public void OnPointerClick(PointerEventData eventData)
    {
        // Ignore clicks while the balloon/bounce animation is in progress to avoid re-entrancy bugs.
        if (LeanTween.isTweening(balloon) == true)
        {
            return;
        }

        // The hint fades only while fully visible, so a click mid-fade doesn't start a second
        // fade; the null check covers clicks after it is destroyed.
        if (clickInstruction != null && clickInstruction.GetComponent<CanvasGroup>().alpha == 1)
        {
            LeanTween.alphaCanvas(clickInstruction.GetComponent<CanvasGroup>(), 0, 0.5f).setOnComplete(
            () =>
            {
                Destroy(clickInstruction);
            });
        }

        counter++;

        if (counter == 1)
        {
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("BalloonSekme1").GetComponent<AudioSource>());
        }
        if (counter == 2)
        {
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("BalloonSekme2").GetComponent<AudioSource>());
        }

        if (counter <= 2)
        {
            // The second bounce is higher: 20, then 28 local units.
            float bounceHeight = counter == 1 ? 20 : 28;
            BounceBalloon(bounceHeight);

            // We update the sprite during the impact so the change is visible.
            balloon.GetComponent<Image>().sprite = balloonSprites[counter];
        }

        if (counter == 3)
        {
            // A 0.5 s ease-in-back move to this object's position; the rest of the sequence waits
            // for it to finish.
            LeanTween.move(balloon, transform.position, 0.5f).setEaseInBack().setOnComplete(
            () =>
            {
                balloon.GetComponent<Image>().enabled = false;
                // The child skeleton is unfrozen so the one-shot splash effect can play.
                balloon.transform.GetChild(0).GetComponent<Spine.Unity.SkeletonGraphic>().freeze = false;
                balloon.transform.GetChild(0).GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "splash-fx", false);
                skeletonGraphic.AnimationState.SetAnimation(0, "sad", false);

                GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("WaterBalloonPop").GetComponent<AudioSource>());

                // Leaves 1.25 s for the splash and sad animations, and needs a
                // FadeAndDestroyObject on this object.
                LeanTween.delayedCall(1.25f, () =>
                {
                    GetComponent<FadeAndDestroyObject>().FadeAndDestroy();
                });
            });
        }
    }

    /// <summary>
    /// The balloon rises for 0.12 s with easeOutQuad, then returns to startY over 0.35 s with
    /// easeOutBounce. The isTweening guard spans both stages, so startY is always taken at rest.
    /// </summary>
    private void BounceBalloon(float bounceHeight)
    {
        // A quick rise followed by a bouncing settle back to baseline.
        float startY = balloon.transform.localPosition.y;

        LeanTween.moveLocalY(balloon, startY + bounceHeight, 0.12f)
            .setEase(LeanTweenType.easeOutQuad)
            .setOnComplete(() =>
            {
                LeanTween.moveLocalY(balloon, startY, 0.35f)
                    .setEase(LeanTweenType.easeOutBounce);
            });
    }

    private void Start()
    {
        // Music starts 0.75 s after spawn and is stopped in OnDestroy, where his drain on the
        // other customers' patience ends too.
        LeanTween.delayedCall(0.75f, () =>
        {
            GameManagerTB.Instance.yaBuGeceGel.Play();
        } );
    }

    private void OnDestroy()
    {
        GameManagerTB.Instance.yaBuGeceGel.Stop();
        // Undoes the flag that AnnoyingGuitarGuyPatience sets in its Start.
        GameManagerTB.Instance.isAnnoyingGuitarGuyPresent = false;
    }
}
