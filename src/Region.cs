/*
 * Gives a ball a score bonus equal to regionValue when the ball leaves this trigger area, and
 * shows an "x" label with that value over the region.
 */
using TMPro;
using Unity.VisualScripting;
using UnityEngine;

public class Region : MonoBehaviour
{
    public float regionValue;

    private Spawner spawner;
    private Camera cam;
    private Canvas canvas;
    [SerializeField] private TextMeshProUGUI textRegionValue;
    private TextMeshProUGUI textRegionValueInstance;

	private void Awake()
	{
		spawner = FindFirstObjectByType<Spawner>();
        cam = FindFirstObjectByType<Camera>();
        canvas = FindFirstObjectByType<Canvas>();
	}

    private void Start()
    {
        // The instance is kept separately, so the serialized prefab reference stays untouched.
        textRegionValueInstance = Instantiate(textRegionValue, canvas.transform);
        // Positioned once from the world position, so the label does not follow the region if the
        // region or camera moves.
        textRegionValueInstance.gameObject.transform.position = cam.WorldToScreenPoint(this.transform.position);
        textRegionValueInstance.SetText("x" + regionValue.ToString());
        
    }

    /// <summary>
    /// The score is awarded on exit, not entry, so a ball counts only after it has passed through.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
		if (collision.gameObject.CompareTag("ball"))
		{
            Ball ball = collision.gameObject.GetComponent<Ball>();

            // The flag lives on the ball, so each ball scores from at most one region; the first
            // region it leaves wins.
            if(ball.hasTouchedRegion == false)
            {
                spawner.totalScore += regionValue;
                ball.hasTouchedRegion = true;
            }
		}
	}
}
