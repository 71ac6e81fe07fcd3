/*
 * Lets the player drag a rake with the mouse through its Rigidbody2D, then glides it back to the
 * object named RakeSlot on release. Update handles input: hold-to-drag by default, or click to
 * pick up and click again to drop when the ClickToHoldToggle pref is 1. Input is skipped entirely
 * while certain panels exist. FixedUpdate lerps the body toward an intended position and rotation,
 * which follows the grab point while held and heads for the slot while returning. The teeth
 * colliders are on only while held. The scraping loop sound is shared statically by every rake and
 * fades in only while the rake is held and moving.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(Rigidbody2D), typeof(Collider2D))]
public class Rake : MonoBehaviour
{
    public bool isDraggable = true;
    [Header("Rake Teeth")]
    public List<GameObject> rakeTeeth = new List<GameObject>();
    /// <summary>
    /// Tooth entries that are null or lack a CircleCollider2D are skipped. Teeth are switched off
    /// in Start, on in TryBeginDrag, and off again in EndDrag and when the return completes.
    /// </summary>
    private void SetRakeTeethCollidersEnabled(bool enabled)
    {
        if (rakeTeeth == null)
        {
            return;
        }
        foreach (GameObject tooth in rakeTeeth)
        {
            if (tooth == null)
            {
                continue;
            }
            CircleCollider2D teethCollider = tooth.GetComponent<CircleCollider2D>();
            if (teethCollider != null)
            {
                teethCollider.enabled = enabled;
            }
        }
    }
    
    [Header("State")]
    public Vector3 originalPos;
    /// <summary>
    /// Set by EndDrag and cleared by TryCompleteReturn. While it is true, TryBeginDrag refuses to
    /// grab.
    /// </summary>
    public bool isReturningToOrgPos = false;
    /// <summary>
    /// Public copy of the private isHeld flag; TryBeginDrag and EndDrag change both together.
    /// </summary>
    public bool isBeingHeld;
    

    [Header("Follow Settings")]
    public float followSpeed = 25f;
    public float maxVelocity = 20f;
    public float heldLinearDamping = 8f;
    public float heldAngularDamping = 8f;

    [Header("Rotation")]
    public bool rotateTowardMovement = true;
    public float rotationSpeed = 12f;
    /// <summary>
    /// Compared against mouse movement since the last Update to decide whether to turn.
    /// audioMovementThreshold is compared against the rake's own step distance instead.
    /// </summary>
    public float movementThreshold = 0.05f;
    public float audioMovementThreshold = 0.01f;
    public float scrapeFadeInSpeed = 8f;
    public float scrapeFadeOutSpeed = 12f;

    [Header("Return")]
    public float returnForce = 30f;
    public float returnMaxVelocity = 18f;
    public float returnStopDistance = 0.05f;
    public float returnAngleSpeed = 360f;

    [Header("Lerp")]
    public float positionLerpSpeed = 14f;
    public float rotationLerpSpeed = 14f;

    private Rigidbody2D rb;
    private Collider2D col;
    private Camera cam;

    private bool isHeld;
    private Vector2 localGrabPoint;
    private Vector2 lastMouseWorld;

    private float defaultLinearDamping;
    private float defaultAngularDamping;
    private Vector2 intendedPosition;
    private float intendedRotation;
    private static readonly ContactFilter2D overlapFilter = ContactFilter2D.noFilter;
    /// <summary>
    /// One buffer is shared by every rake. OverlapPoint reports at most 32 hits at a point.
    /// </summary>
    private static readonly Collider2D[] overlapBuffer = new Collider2D[32];
    /// <summary>
    /// Static, so all rakes drive a single looping source and its default volume.
    /// </summary>
    private static AudioSource sharedSandScrapingLoopAudio;
    private static bool sharedScrapeLoopInitialized;
    private static float sharedScrapeLoopDefaultVolume = 1f;
    private AudioSource sandScrapingLoopAudio;
    private float scrapeLoopDefaultVolume = 1f;
    private bool isMovingWhileHeld;

    bool IsClickToHoldEnabled()
    {
        return Save.instance != null && Save.instance.PlayerPrefs.GetInt("ClickToHoldToggle", 0) == 1;
    }

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        col = GetComponent<Collider2D>();
        cam = Camera.main;
        originalPos = transform.position;
        // Teeth start disabled, so they only collide during a drag.
        SetRakeTeethCollidersEnabled(false);

        defaultLinearDamping = rb.linearDamping;
        defaultAngularDamping = rb.angularDamping;
        intendedPosition = rb.position;
        intendedRotation = rb.rotation;
        EnsureScrapeLoopAudio();

        // Gravity is removed so the body moves only through MovePosition and MoveRotation.
        if (rb.gravityScale != 0) rb.gravityScale = 0;
    }

    void Update()
    {
        // While any of these panels exists, input is ignored entirely. A held rake stays held, and
        // a mouse-up is not seen.
        if (GameObject.Find("Map(Clone)") != null || 
            GameObject.Find("TutorialMessage(Clone)") != null || 
            GameObject.Find("FruitPanel(Clone)") != null ||
            GameObject.Find("RockBreakingMinigame(Clone)") != null ||
            GameObject.Find("CollectionLogPanelNEW(Clone)") != null)
        {
            return;
        }

        if (!isDraggable)
        {
            return;
        }

        // The pointer reaction is turned off whenever anything is in hand, including this rake
        // itself, since TryBeginDrag sets hasItemInHand.
        if (GameManagerTB.Instance.hasItemInHand)
        {
            GetComponent<LanleLor.TooltipDemo.ReactToPointer>().enabled = false;
        }
        else
        {
            GetComponent<LanleLor.TooltipDemo.ReactToPointer>().enabled = true;
        }

        Vector2 mouseWorld = GetMouseWorld();

        // In click-to-hold mode a press toggles between grabbing and dropping. In normal mode a
        // press grabs and the release below drops. EndDrag does nothing if the rake is not held.
        if (Input.GetMouseButtonDown(0))
        {
            if (IsClickToHoldEnabled())
            {
                if (isHeld)
                {
                    EndDrag();
                }
                else
                {
                    TryBeginDrag(mouseWorld);
                }
            }
            else
            {
                TryBeginDrag(mouseWorld);
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (!IsClickToHoldEnabled())
            {
                EndDrag();
            }
        }

        // Stored after input, so the rotation step in FixedUpdate measures mouse motion since the
        // most recent Update.
        lastMouseWorld = mouseWorld;
    }

    private bool IsPointerOverRake(Vector2 mouseWorld)
    {
        // OverlapPoint finds only enabled colliders. The rake's own collider, or any collider on
        // it or a child, counts as a hit.
        int hitCount = Physics2D.OverlapPoint(mouseWorld, overlapFilter, overlapBuffer);
        for (int i = 0; i < hitCount; i++)
        {
            Collider2D hitCollider = overlapBuffer[i];
            if (hitCollider == null)
            {
                continue;
            }

            if (hitCollider == col || hitCollider.transform == transform || hitCollider.transform.IsChildOf(transform))
            {
                return true;
            }
        }
        return false;
    }

    void FixedUpdate()
    {
        if (isHeld)
        {
            // While held, motion pauses if the fruit panel or rock minigame exists. The return
            // path has no such check.
            if (GameObject.Find("FruitPanel(Clone)") == null &&
            GameObject.Find("RockBreakingMinigame(Clone)") == null)
            {
                UpdateHeldIntendedTransform();
                ApplyIntendedTransform();
            }
        }
        else if (isReturningToOrgPos)
        {
            UpdateReturnIntendedTransform();
            ApplyIntendedTransform();
            TryCompleteReturn();
        }

        // Runs every step, held or not, so the scrape sound keeps fading out after release.
        UpdateScrapingLoopAudio();
    }

    private void TryBeginDrag(Vector2 mouseWorld)
    {
        if (!isDraggable || isReturningToOrgPos) return;

        if (!IsPointerOverRake(mouseWorld)) return;

        isHeld = true;
        isBeingHeld = true;
        SetRakeTeethCollidersEnabled(true);

        // The grab sound comes from the GrabRakeMetalDetector child of the object named Audio.
        GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("GrabRakeMetalDetector").GetComponent<AudioSource>());

        GameObject arrowSpawn = GameObject.Find("ArrowSpawnPointRake");
        // Any hint arrow under ArrowSpawnPointRake is faded away on the first grab.
        if (arrowSpawn.transform.childCount > 0)
        {
            arrowSpawn.transform.GetChild(0).GetComponent<FadeAndDestroyObject>().FadeAndDestroy();
        }
        isReturningToOrgPos = false;

        // The grab point is stored in the rake's local space, so the spot under the cursor keeps
        // following the cursor as the rake turns.
        localGrabPoint = transform.InverseTransformPoint(mouseWorld);

        rb.linearDamping = heldLinearDamping;
        rb.angularDamping = heldAngularDamping;
        rb.linearVelocity = Vector2.zero;
        rb.angularVelocity = 0f;

        // The intended transform restarts from the body's current pose, so the rake does not jump
        // on pickup.
        intendedPosition = rb.position;
        intendedRotation = rb.rotation;

        lastMouseWorld = mouseWorld;

        if (GameManagerTB.Instance != null)
        {
            GameManagerTB.Instance.hasItemInHand = true;
            GameManagerTB.Instance.itemInHand = gameObject;
            
        }
        if (GameManagerTB.Instance != null && GameManagerTB.Instance.currentBeachParent != null)
        {
            transform.SetParent(GameManagerTB.Instance.currentBeachParent.transform);
            GameObject mapButton = GameObject.Find("MapButton");
            if (mapButton != null)
            {
                transform.SetAsLastSibling();
                // After moving to last, taking the map button's index places the rake directly
                // before the button when both share this parent.
                transform.SetSiblingIndex(mapButton.transform.GetSiblingIndex());
            }
        }
    }

    public void EndDrag()
    {
        if (!isHeld) return;

        GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("DropRakeMetalDetector").GetComponent<AudioSource>());
        isMovingWhileHeld = false;
        isHeld = false;
        isBeingHeld = false;
        // Every release starts the glide back to the slot, and grabbing stays blocked until the
        // rake arrives.
        isReturningToOrgPos = true;

        rb.linearDamping = defaultLinearDamping;
        rb.angularDamping = defaultAngularDamping;
        SetRakeTeethCollidersEnabled(false);

        if (GameManagerTB.Instance != null)
        {
            GameManagerTB.Instance.hasItemInHand = false;
            GameManagerTB.Instance.itemInHand = null;
        }
    }

    private void UpdateHeldIntendedTransform()
    {
        Vector2 mouseWorld = GetMouseWorld();
        // The grab point is converted back to world space from the current pose, so rotation
        // shifts where the pull is measured from.
        Vector2 worldGrabPoint = transform.TransformPoint(localGrabPoint);

        // Example at a 0.02 step: a 2-unit gap gives 2 × 25 × 0.02 = 1.0, which the cap cuts to
        // 0.4. The step is added to the body's position, not to the last intended one.
        Vector2 toMouse = (mouseWorld - worldGrabPoint) * followSpeed * Time.fixedDeltaTime;

        if (toMouse.magnitude > maxVelocity * Time.fixedDeltaTime)
            toMouse = toMouse.normalized * (maxVelocity * Time.fixedDeltaTime);

        intendedPosition = rb.position + toMouse;
        // The scrape sound counts the rake as moving when this step exceeds 0.01 units.
        isMovingWhileHeld = toMouse.sqrMagnitude > audioMovementThreshold * audioMovementThreshold;

        if (rotateTowardMovement)
        {
            Vector2 movementDelta = mouseWorld - lastMouseWorld;

            if (movementDelta.sqrMagnitude >= movementThreshold * movementThreshold)
            {
                // The -90 offset maps upward movement to 0 degrees and rightward movement to -90.
                float targetAngle = Mathf.Atan2(movementDelta.y, movementDelta.x) * Mathf.Rad2Deg - 90f;
                // LerpAngle takes the short way round. It covers 12 × 0.02 = 24% of the remaining
                // angle per step, and only while the mouse moved at least movementThreshold.
                intendedRotation = Mathf.LerpAngle(
                    intendedRotation,
                    targetAngle,
                    rotationSpeed * Time.fixedDeltaTime
                );
            }
        }
    }

    private void EnsureScrapeLoopAudio()
    {
        // The first rake to find the source stores it statically, and later rakes copy it. If the
        // Audio object or its SandScrapingWithRakeLoop child is missing, the lookup is retried
        // every physics step.
        if (sharedScrapeLoopInitialized && sharedSandScrapingLoopAudio != null)
        {
            sandScrapingLoopAudio = sharedSandScrapingLoopAudio;
            scrapeLoopDefaultVolume = sharedScrapeLoopDefaultVolume;
            return;
        }
        Transform audioRoot = GameObject.Find("Audio")?.transform;
        if (audioRoot == null)
        {
            return;
        }
        Transform scrapeSource = audioRoot.Find("SandScrapingWithRakeLoop");
        if (scrapeSource == null)
        {
            return;
        }
        AudioSource source = scrapeSource.GetComponent<AudioSource>();
        if (source == null)
        {
            return;
        }
        SFX sfx = scrapeSource.GetComponent<SFX>();
        // The default volume is taken from the SFX component's first entry, or else from the
        // source's own volume if that is above zero. Otherwise it stays at 1.
        if (sfx != null && sfx.sourceDefaultVolumes != null && sfx.sourceDefaultVolumes.Length > 0)
        {
            sharedScrapeLoopDefaultVolume = sfx.sourceDefaultVolumes[0];
        }
        else if (source.volume > 0f)
        {
            sharedScrapeLoopDefaultVolume = source.volume;
        }
        sharedSandScrapingLoopAudio = source;
        sharedScrapeLoopInitialized = true;
        sandScrapingLoopAudio = source;
        scrapeLoopDefaultVolume = sharedScrapeLoopDefaultVolume;
        // The source starts muted so the first fade-in begins at zero.
        source.volume = 0f;
    }

    private void UpdateScrapingLoopAudio()
    {
        EnsureScrapeLoopAudio();
        if (sandScrapingLoopAudio == null)
        {
            return;
        }
        bool shouldPlay = isHeld && isMovingWhileHeld;
        float currentMultiplier = shouldPlay ? GetCurrentSfxVolumeMultiplier() : 0f;
        float targetVolume = shouldPlay ? scrapeLoopDefaultVolume * currentMultiplier : 0f;
        // The volume moves toward its target by at most 8 × 0.02 = 0.16 per step when fading in
        // and 0.24 when fading out.
        float speed = (shouldPlay ? scrapeFadeInSpeed : scrapeFadeOutSpeed) * Time.fixedDeltaTime;
        if (shouldPlay && !sandScrapingLoopAudio.isPlaying)
        {
            sandScrapingLoopAudio.Play();
        }
        sandScrapingLoopAudio.volume = Mathf.MoveTowards(sandScrapingLoopAudio.volume, targetVolume, speed);
        // The loop is stopped only after the volume has faded to near zero, so it never cuts off
        // abruptly.
        if (!shouldPlay && sandScrapingLoopAudio.isPlaying && sandScrapingLoopAudio.volume <= 0.0001f)
        {
            sandScrapingLoopAudio.Stop();
        }
    }

    private static float GetCurrentSfxVolumeMultiplier()
    {
        if (Save.instance == null)
        {
            return 1f;
        }
        float master = Save.instance.PlayerPrefs.GetFloat("MasterVolume", 1f);
        float sfx = Save.instance.PlayerPrefs.GetFloat("SoundEffects", 0.5f);
        int autismMode = Save.instance.PlayerPrefs.GetInt("AutismFilter", 0);
        // Stored values above 1 are divided by ten until they fit: 80 becomes 8, then 0.8. With a
        // master of 1 and the default sfx of 0.5, the multiplier is 0.5. An AutismFilter value of
        // 1 returns 0 regardless.
        while (master > 1f)
        {
            master /= 10f;
        }
        while (sfx > 1f)
        {
            sfx /= 10f;
        }
        if (autismMode == 1)
        {
            return 0f;
        }
        return master * sfx;
    }

    private void UpdateReturnIntendedTransform()
    {
        // The step is measured from the intended position, not the body, and capped at 18 × 0.02 =
        // 0.36 units. The intended point leads the way, and ApplyIntendedTransform lerps the body
        // after it.
        Vector2 toSlot = ((Vector2)GameObject.Find("RakeSlot").transform.position - intendedPosition) * returnForce * Time.fixedDeltaTime;

        if (toSlot.magnitude > returnMaxVelocity * Time.fixedDeltaTime)
            toSlot = toSlot.normalized * (returnMaxVelocity * Time.fixedDeltaTime);

        intendedPosition += toSlot;

        // The rotation returns to 0 at 360 × 0.02 = 7.2 degrees per step.
        intendedRotation = Mathf.MoveTowardsAngle(
            intendedRotation,
            0f,
            returnAngleSpeed * Time.fixedDeltaTime
        );
    }

    private void ApplyIntendedTransform()
    {
        // Each step the body covers 14 × 0.02 = 28% of the remaining gap to the intended pose.
        Vector2 newPosition = Vector2.Lerp(
            rb.position,
            intendedPosition,
            positionLerpSpeed * Time.fixedDeltaTime
        );

        float newRotation = Mathf.LerpAngle(
            rb.rotation,
            intendedRotation,
            rotationLerpSpeed * Time.fixedDeltaTime
        );

        rb.MovePosition(newPosition);
        rb.MoveRotation(newRotation);

        // Velocities are cleared after the move request, so motion from collisions or earlier
        // steps does not carry over.
        rb.linearVelocity = Vector2.zero;
        rb.angularVelocity = 0f;
    }

    private void TryCompleteReturn()
    {
        Transform rakeSlot = GameObject.Find("RakeSlot").transform;
        Vector2 slotPosition = rakeSlot.position;

        float distance = Vector2.Distance(rb.position, slotPosition);
        float rotationError = Mathf.Abs(Mathf.DeltaAngle(rb.rotation, 0f));

        // The return finishes only within 0.05 units and 0.5 degrees. The rake then snaps exactly
        // into place and becomes a child of the slot.
        if (distance <= returnStopDistance && rotationError <= 0.5f)
        {
            rb.MovePosition(slotPosition);
            rb.MoveRotation(0f);

            intendedPosition = slotPosition;
            intendedRotation = 0f;

            rb.linearVelocity = Vector2.zero;
            rb.angularVelocity = 0f;

            isReturningToOrgPos = false;
            SetRakeTeethCollidersEnabled(false);
            transform.SetParent(rakeSlot);
        }
    }

    private Vector2 GetMouseWorld()
    {
        Vector3 mousePos = Input.mousePosition;
        // The depth is the camera's distance along z, which reaches the z = 0 plane when the
        // camera looks straight down the z axis.
        mousePos.z = Mathf.Abs(cam.transform.position.z);
        Vector3 worldPos = cam.ScreenToWorldPoint(mousePos);
        return new Vector2(worldPos.x, worldPos.y);
    }


    void OnTriggerEnter2D(Collider2D other)
    {

    }

    void OnTriggerExit2D(Collider2D other)
    {

    }
}
