    /*
     * Counts ball hits on this peg, shows the count in a text label placed over the peg, and adds
     * one point to the Spawner's score for each hit.
     */
    using TMPro;
    using UnityEngine;

    public class CounterPeg : MonoBehaviour
    {
        [SerializeField] TextMeshProUGUI textTimesHit;
        private Spawner spawner;
        private Canvas canvas;
        private Camera cam;
        private AudioSource audioSource;
        public int timesHit;

        private void Awake()
        {
            canvas = FindObjectOfType<Canvas>();
            cam = FindObjectOfType<Camera>();
            spawner = FindObjectOfType<Spawner>();
            audioSource = GetComponent<AudioSource>();
        }

        private void Start()
        {
            // The serialized prefab reference is replaced by the new instance under the canvas, so
            // later SetText calls update the visible label.
            textTimesHit = Instantiate(textTimesHit, canvas.transform);
            // The label's screen position is worked out once from the peg's world position, so it
            // will not follow the peg if the peg or camera moves.
            textTimesHit.gameObject.transform.position = cam.WorldToScreenPoint(this.transform.position);
            textTimesHit.SetText(timesHit.ToString());
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            if (collision.gameObject.CompareTag("ball"))
            {
                timesHit++;
                textTimesHit.SetText(timesHit.ToString());
                // Each hit is worth a flat 1 point, unlike gold and regions, which add their own
                // values.
                spawner.totalScore ++;
                audioSource.Play();
            }
        }


    }
