/*
 * When a fish-tagged collider touches the hook, its parent stops tweening and is parented to the
 * hook so that it moves with it. The fish in every occupied fish spot are then eased back to local
 * Y 0.
 */
using System.Linq;
using UnityEngine;

public class Hook : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Fish"))
        {
            LeanTween.cancel(collision.transform.parent.gameObject);
            collision.transform.parent.SetParent(transform);

            foreach (GameObject fishSpot in FishingMinigameManager.Instance.fishSpots.Where(x => x.transform.childCount > 0).ToList())
            {
                LeanTween.cancel(fishSpot.transform.GetChild(0).gameObject);

                LeanTween.moveLocalY(fishSpot.transform.GetChild(0).gameObject, 0, 0.25f);
            }
        }
    }
}
