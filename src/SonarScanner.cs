/*
 * Runs a clickable sonar prop that plays a Spine scan animation and then briefly shows how many
 * active beach items are still buried. Start reads the localized name and description of store
 * upgrade 1203 and builds the hover tooltip from them. Start also hooks the skeleton's animation
 * events so that each event plays the scanner sound; OnDestroy removes that hook. Update turns the
 * tooltip off while an item is held. SpawnSonarWaves is a coroutine that plays a three-wave ping
 * effect and then shows the same buried count as a click does.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Spine.Unity;
using TMPro;
using LanleLor.TooltipDemo;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SonarScanner : MonoBehaviour, IPointerClickHandler
{
    public GameObject sonarWavePrefab;
    [Header("Wave Animation")]
    [SerializeField] private float waveScale = 2.5f;
    [SerializeField] private float scaleDuration = 1f;
    [SerializeField] private float fadeInDuration = 0.35f;
    [SerializeField] private float fadeOutDuration = 0.35f;
    [SerializeField] private LeanTweenType fadeEase = LeanTweenType.easeInOutSine;
    public TMP_Text sonarScannerText;
    /// <summary>
    /// Both strings are filled in Start from the upgrade record and then joined into the tooltip
    /// text.
    /// </summary>
    public string localizedName;
    public string localizedDescription;
    private SkeletonGraphic sonarScannerSkeletonGraphic;
    public AudioSource sonarScannerAudio;

    void Start()
    {
        // Transform.Find matches the child's exact name, so the prefab needs a child with this
        // name holding a SkeletonGraphic.
        sonarScannerSkeletonGraphic = transform.Find("SkeletonGraphic (SonarScanner)").GetComponent<SkeletonGraphic>();
        sonarScannerSkeletonGraphic.AnimationState.Event += OnSonarScannerAnimationEvent;

        var sonarInfo = GameManagerTB.Instance.electronicsStoreUpgrades.GetUpgradeById(1203);
        // The field name is "Name" plus the suffix for the current language index, read through
        // reflection. The record's type must declare a string field with that name.
        localizedName = (string)sonarInfo.GetType().GetField("Name" + LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(sonarInfo);
        localizedDescription = (string)sonarInfo.GetType().GetField("Description" + LocalizationSuffixManager.Instance.AddSuffixForLocalization(GameManagerTB.Instance.currentLanguageIndex)).GetValue(sonarInfo);
        // Each Replace chain applies only to the string just before it, because member access
        // binds tighter than +, so the tags are left alone. "/z" becomes a comma, full-width
        // punctuation becomes ASCII, and the exclamation mark also gains a trailing space.
        GetComponent<ReactToPointer>().TooltipMessage = "<color=white>" + localizedName
            .Replace("/z", ",")
            .Replace("：", ":")
            .Replace("！", "! ")
            .Replace("？", "?")
            .Replace("（", "(")
            .Replace("）", ")")
            .Replace("；", ";") + "</color><br>" + localizedDescription
            .Replace("/z", ",")
            .Replace("：", ":")
            .Replace("！", "! ")
            .Replace("？", "?")
            .Replace("（", "(")
            .Replace("）", ")")
            .Replace("；", ";");
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks do nothing while track 0 is playing "active", so only one scan runs at a time.
        if (sonarScannerSkeletonGraphic.AnimationState.GetCurrent(0).Animation.Name != "active")
        {
            // "active" loops on track 0, and "idle" is queued behind it on the same track to take
            // over afterwards.
            sonarScannerSkeletonGraphic.AnimationState.SetAnimation(0, "active", true);
            sonarScannerSkeletonGraphic.AnimationState.AddAnimation(0, "idle", true, 0);

            // After 2.5 seconds, count remaining buried items and show text
            LeanTween.delayedCall(2.5f, () =>
            {
                // Inactive objects are skipped. For example, four active items with isBuried set
                // give the text "4".
                var buriedItems = FindObjectsByType<BeachItemInfo>(FindObjectsInactive.Exclude, FindObjectsSortMode.None).Where(item => item.isBuried).ToList();
                sonarScannerText.text = buriedItems.Count.ToString();
                // The count appears through the text's CanvasGroup: 0.25 s fade in, 1 s hold, 0.25
                // s fade out. The text object must carry a CanvasGroup.
                LeanTween.alphaCanvas(sonarScannerText.GetComponent<CanvasGroup>(), 1f, 0.25f).setOnComplete(() =>
                {
                    LeanTween.delayedCall(1f, () =>
                    {
                        LeanTween.alphaCanvas(sonarScannerText.GetComponent<CanvasGroup>(), 0f, 0.25f);
                    });
                });
            });
        }
    }

    private IEnumerator SpawnSonarWaves()
    {
        // No new volley starts while any wave clone still exists in the scene.
        if (GameObject.Find("SonarWave(Clone)") == null)
        {
            for (int i = 0; i < 3; i++)
            {
                var sonarWaveInstance = Instantiate(sonarWavePrefab, transform);
                GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("SonarPing").GetComponent<AudioSource>());
                var cg = sonarWaveInstance.GetComponent<CanvasGroup>();
                // A CanvasGroup is added when the prefab lacks one, because all the wave fades
                // tween its alpha.
                if (cg == null)
                {
                    cg = sonarWaveInstance.AddComponent<CanvasGroup>();
                }
                cg.alpha = 0f;
                LeanTween.alphaCanvas(cg, 1f, fadeInDuration).setEase(fadeEase).setOnComplete(() =>
                {
                    // Each wave runs fade in, then scale up, then fade out, and the last callback
                    // destroys it.
                    LeanTween.scale(sonarWaveInstance, new Vector3(waveScale, waveScale, waveScale), scaleDuration)
                        .setEase(LeanTweenType.easeOutQuad)
                        .setOnComplete(() =>
                        {
                            LeanTween.alphaCanvas(cg, 0f, fadeOutDuration).setEase(fadeEase).setOnComplete(() =>
                            {
                                Destroy(sonarWaveInstance);
                            });
                        });
                });
                // With the defaults this waits 1 − 0.35 = 0.65 s, so the next wave starts while
                // the previous one is still growing.
                yield return new WaitForSeconds(scaleDuration - fadeInDuration);
            }

            // This runs after the third wait, about 1.95 s with the defaults, and shows the count
            // the same way the click path does.
            var buriedItems = FindObjectsByType<BeachItemInfo>(FindObjectsInactive.Exclude, FindObjectsSortMode.None).Where(item => item.isBuried).ToList();
            sonarScannerText.text = buriedItems.Count.ToString();
            LeanTween.alphaCanvas(sonarScannerText.GetComponent<CanvasGroup>(), 1f, 0.25f).setOnComplete(() =>
            {
                LeanTween.delayedCall(1f, () =>
                {
                    LeanTween.alphaCanvas(sonarScannerText.GetComponent<CanvasGroup>(), 0f, 0.25f);
                });
            });
        }
    }

    private void OnSonarScannerAnimationEvent(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        // Every Spine event from this skeleton plays the sound, whatever its name or track.
        GameAudioManager.instance.Play(sonarScannerAudio);
    }

    void OnDestroy()
    {
        // The null check covers destruction before Start has run, when no handler was added.
        if (sonarScannerSkeletonGraphic != null)
        {
            sonarScannerSkeletonGraphic.AnimationState.Event -= OnSonarScannerAnimationEvent;
        }
    }

    void Update()
    {
        // While any of these panel clones exists, Update returns early and leaves the tooltip's
        // enabled state as it was.
        if (GameObject.Find("Map(Clone)") != null ||
            GameObject.Find("TutorialMessage(Clone)") != null ||
            GameObject.Find("FruitPanel(Clone)") != null ||
            GameObject.Find("RockBreakingMinigame(Clone)") != null ||
            GameObject.Find("CollectionLogPanelNEW(Clone)") != null)
        {
            return;
        }

        // Holding an item turns the tooltip off. Otherwise it is turned back on every frame.
        if (GameManagerTB.Instance.hasItemInHand)
        {
            GetComponent<ReactToPointer>().enabled = false;
            return;
        }

        GetComponent<ReactToPointer>().enabled = true;
    }
}
