using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One recycling bin in the junk store; its tag names the material it takes ("Plastic", "Paper",
/// "Glass", "Metal", "Electronic", "Organic", "Textile", "Unrecyclable"). BeachItemInfo sets the LED
/// and calls AddLoad for a correctly sorted item, then QueueSortBounce for every sorted item.
/// </summary>
public class RecyclingBinTB : MonoBehaviour
{
    public Image ledIndicator;
    public Sprite greenLED;
    public Sprite redLED;
    public Sprite blueLED;

    public float sortBounceScale = 1.1f;
    public float sortBounceDuration = 0.125f;

    private Vector3 baseScale;
    private int queuedSortBounces;

    public bool IsSortBouncePlaying { get; private set; }

    private void Awake()
    {
        baseScale = transform.localScale;
    }

    /// <summary>
    /// Counts one correctly sorted item: the bin's current load, the material's recycled total and
    /// the overall recycled total. The unrecyclable bin keeps no counters.
    /// </summary>
    public void AddLoad()
    {
        switch (gameObject.tag)
        {
            case "Plastic":
                GameManagerTB.Instance.currentLoadPlasticBin++;
                GameManagerTB.Instance.totalNumOfPlasticItemsRecycled++;
                break;
            case "Paper":
                GameManagerTB.Instance.currentLoadPaperBin++;
                GameManagerTB.Instance.totalNumOfPaperItemsRecycled++;
                break;
            case "Glass":
                GameManagerTB.Instance.currentLoadGlassBin++;
                GameManagerTB.Instance.totalNumOfGlassItemsRecycled++;
                break;
            case "Metal":
                GameManagerTB.Instance.currentLoadMetalBin++;
                GameManagerTB.Instance.totalNumOfMetalItemsRecycled++;
                break;
            case "Electronic":
                GameManagerTB.Instance.currentLoadElectronicBin++;
                GameManagerTB.Instance.totalNumOfElectronicItemsRecycled++;
                break;
            case "Organic":
                GameManagerTB.Instance.currentLoadOrganicBin++;
                GameManagerTB.Instance.totalNumOfOrganicItemsRecycled++;
                break;
            case "Textile":
                GameManagerTB.Instance.currentLoadTextileBin++;
                GameManagerTB.Instance.totalNumOfTextileItemsRecycled++;
                break;
            default:
                return;
        }
        GameManagerTB.Instance.totalNumOfItemsRecycled++;
    }

    /// <summary>
    /// Plays a short scale bounce; bounces asked for while one plays run one after another.
    /// </summary>
    public void QueueSortBounce()
    {
        queuedSortBounces++;
        if (!IsSortBouncePlaying)
        {
            PlayNextSortBounce();
        }
    }

    private void PlayNextSortBounce()
    {
        if (queuedSortBounces == 0)
        {
            IsSortBouncePlaying = false;
            return;
        }

        queuedSortBounces--;
        IsSortBouncePlaying = true;
        // A highlight tween from a held item would fight the bounce, so it is cut here.
        LeanTween.cancel(gameObject);
        transform.localScale = baseScale;
        LeanTween.scale(gameObject, baseScale * sortBounceScale, sortBounceDuration).setEaseOutQuad().setOnComplete(() =>
        {
            LeanTween.scale(gameObject, baseScale, sortBounceDuration).setEaseInQuad().setOnComplete(() => PlayNextSortBounce());
        });
    }
}
