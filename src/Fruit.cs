/*
 * Destroys a falling fruit when it touches the boundary, or on reaching the basket counts it, pays
 * 5 gold and leaves a star effect.
 */
using UnityEngine;

public class Fruit : MonoBehaviour
{
    public GameObject starPoofVFX;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("FruitBoundry") == true)
        {
            Destroy(gameObject);
        }
        else if (collision.CompareTag("Basket") == true)
        {
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("BasketImpact").GetComponent<AudioSource>());

            FruitCollectorMinigameManager.Instance.fruitsCollected++;
            FruitCollectorMinigameManager.Instance.UpdateScoreText();

            GameManagerTB.Instance.DisplayInPlaceGoldChangeIndicator(5, this.transform, 1f, true);
            GameManagerTB.Instance.goldAmount += 5;
            GameManagerTB.Instance.UpdateGoldAmountText();

            // The effect is spawned at the fruit, then moved under the minigame root so it
            // survives the fruit's Destroy.
            Instantiate(starPoofVFX, this.transform).transform.SetParent(GameObject.Find("FruitCollectorMinigame(Clone)").transform);

            Destroy(gameObject);
        }
    }
}
