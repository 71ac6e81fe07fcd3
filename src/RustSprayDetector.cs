/*
 * Times how long a spray collider stays over a trigger tagged RustSprayTarget and, once that
 * reaches timeRequired, marks the item at the rust-cleaning minigame's spawn point as
 * rust-sprayed. Entering the target starts the spray sound, the particles and a timer display.
 * Each stay frame adds Time.deltaTime and updates the fill, and leaving the target resets progress
 * to zero. The trigger callbacks share the three private flags and currentSprayTime. CompleteSpray
 * ends an attempt by sending the RustSpray back to its start position and tinting the item after a
 * short delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class RustSprayDetector : MonoBehaviour
{
    public ParticleSystem sprayParticleSystem;
    public GameObject timer;
    public float timeRequired;

    [SerializeField]
    private RustSpray rustSpray;

    [SerializeField]
    private Image timerFill;

    /// <summary>
    /// Seconds spent over the target in the current attempt; it is reset on enter, exit and
    /// completion, so leaving the target early discards all progress.
    /// </summary>
    private float currentSprayTime = 0f;
    private bool isInsideTarget = false;
    /// <summary>
    /// Set once the item is sprayed, so later stay frames do nothing until the collider exits and
    /// enters again.
    /// </summary>
    private bool hasCompletedSpray = false;

    private void Awake()
    {
        if (rustSpray == null)
        {
            rustSpray = GetComponentInParent<RustSpray>();
        }

        if (rustSpray == null)
        {
            rustSpray = GetComponent<RustSpray>();
        }

        // When no fill image is assigned, the Image on a child named Fill under the timer object
        // is used instead.
        if (timerFill == null && timer != null)
        {
            Transform fillTransform = timer.transform.Find("Fill");
            if (fillTransform != null)
            {
                timerFill = fillTransform.GetComponent<Image>();
            }
        }

        // Hides the timer at once, without a fade, so it is not visible before the first spray.
        ResetTimerVisual(true);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("RustSprayTarget"))
        {
            // Contact made while the spray is travelling back to its start position does not begin
            // an attempt.
            if (rustSpray != null && rustSpray.isReturningToOrgPos)
            {
                return;
            }

            BeachItemInfo currentItem = GetCurrentItem();
            if (currentItem != null && currentItem.isRustSprayed)
            {
                return;
            }

            GameObject.Find("Audio").transform.Find("SprayLoop").GetComponent<AudioSource>().Play();
            sprayParticleSystem.Play();
            isInsideTarget = true;
            hasCompletedSpray = false;
            currentSprayTime = 0f;
            ShowTimer();
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        // isInsideTarget is set only by a valid enter, so stay frames after an ignored enter or
        // after completion are skipped.
        if (!isInsideTarget || hasCompletedSpray)
        {
            return;
        }

        if (!other.CompareTag("RustSprayTarget"))
        {
            return;
        }

        if (rustSpray != null && rustSpray.isReturningToOrgPos)
        {
            return;
        }

        BeachItemInfo currentItem = GetCurrentItem();
        // If the item became sprayed while still inside, the attempt is closed and the timer
        // hidden without counting any further.
        if (currentItem != null && currentItem.isRustSprayed)
        {
            hasCompletedSpray = true;
            ResetTimerVisual();
            return;
        }

        // Example: with timeRequired 2, one second of contact gives a fill of 0.5; at timeRequired
        // 0 or less, the first stay frame completes the spray.
        currentSprayTime += Time.deltaTime;
        UpdateTimerFill();

        if (currentSprayTime >= timeRequired)
        {
            CompleteSpray();
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("RustSprayTarget"))
        {
            GameObject.Find("Audio").transform.Find("SprayLoop").GetComponent<AudioSource>().Stop();
            sprayParticleSystem.Stop();
            isInsideTarget = false;
            hasCompletedSpray = false;
            currentSprayTime = 0f;
            ResetTimerVisual();
        }
    }

    /// <summary>
    /// Returns the BeachItemInfo on the first child of the minigame manager's spawn point, or null
    /// when the manager, the spawn point or a child is missing.
    /// </summary>
    private BeachItemInfo GetCurrentItem()
    {
        if (RustCleaningMinigameManager.Instance == null)
        {
            return null;
        }

        if (RustCleaningMinigameManager.Instance.itemSpawnPoint == null)
        {
            return null;
        }

        if (RustCleaningMinigameManager.Instance.itemSpawnPoint.childCount == 0)
        {
            return null;
        }

        return RustCleaningMinigameManager.Instance.itemSpawnPoint.GetChild(0).GetComponent<BeachItemInfo>();
    }

    private void CompleteSpray()
    {
        // Without a current item nothing changes, so the count stays past the limit and this
        // method is tried again on the next stay frame.
        BeachItemInfo item = GetCurrentItem();
        if (item == null)
        {
            return;
        }

        item.isRustSprayed = true;
        hasCompletedSpray = true;
        isInsideTarget = false;
        currentSprayTime = 0f;

        GameObject audio = GameObject.Find("Audio");
        if (audio != null)
        {
            Transform sprayLoop = audio.transform.Find("SprayLoop");
            if (sprayLoop != null)
            {
                AudioSource sprayAudio = sprayLoop.GetComponent<AudioSource>();
                if (sprayAudio != null)
                {
                    sprayAudio.Stop();
                }
            }
        }

        if (sprayParticleSystem != null)
        {
            sprayParticleSystem.Stop();
        }

        if (rustSpray != null)
        {
            // Takes the spray out of the player's hold, blocks further dragging and sends it back
            // to its start position; while its isReturningToOrgPos flag is set, the trigger
            // callbacks ignore contact.
            rustSpray.isBeingHeld = false;
            rustSpray.isDraggable = false;
            rustSpray.ReturnToOriginalPosition();
        }

        // The tint is applied 0.4 seconds after completion, to the item captured here.
        LeanTween.delayedCall(0.4f, () =>
        {
            Image itemImage = item.GetComponent<Image>();
            if (itemImage != null)
            {
                itemImage.color = new Color(0.55f, 1f, 0.92f);
            }
        });

        ResetTimerVisual();
    }

    private void UpdateTimerFill()
    {
        if (timerFill == null)
        {
            return;
        }

        // A required time of zero or less shows a full bar instead of dividing by zero or by a
        // negative number.
        if (timeRequired <= 0f)
        {
            timerFill.fillAmount = 1f;
            return;
        }

        timerFill.fillAmount = Mathf.Clamp01(currentSprayTime / timeRequired);
    }

    private void ShowTimer()
    {
        if (timer == null)
        {
            return;
        }

        CanvasGroup timerCanvasGroup = timer.GetComponent<CanvasGroup>();
        if (timerCanvasGroup != null)
        {
            LeanTween.alphaCanvas(timerCanvasGroup, 1f, 0.15f);
        }
        else
        {
            timer.SetActive(true);
        }

        if (timerFill != null)
        {
            timerFill.fillAmount = 0f;
        }
    }

    /// <summary>
    /// With a CanvasGroup the timer fades out over 0.15 seconds, or is cleared at once when
    /// immediate; without one, the object is deactivated only when immediate, so other resets only
    /// empty the fill.
    /// </summary>
    private void ResetTimerVisual(bool immediate = false)
    {
        if (timerFill != null)
        {
            timerFill.fillAmount = 0f;
        }

        if (timer == null)
        {
            return;
        }

        CanvasGroup timerCanvasGroup = timer.GetComponent<CanvasGroup>();
        if (timerCanvasGroup != null)
        {
            if (immediate)
            {
                timerCanvasGroup.alpha = 0f;
            }
            else
            {
                LeanTween.alphaCanvas(timerCanvasGroup, 0f, 0.15f);
            }
        }
        else if (immediate)
        {
            timer.SetActive(false);
        }
    }
}
