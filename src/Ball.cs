/*
 * Controls one spawned ball: it starts with a random spin, its speed is capped each physics step,
 * and each collision can push it, destroy it, re-spin it and play its sound. Spawner sets
 * randomize and randomizationCoefficient on each new instance.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    [Header("Components")]
    public Rigidbody2D rb;
    public AudioSource audioSource;

    [Header("Values")]
    public float randomizationCoefficient = 10f;
    public float bouncy1Coefficient = 10f;
    public float maxVelocity = 80f;
    private float sqrMaxVelocity;

    [Header("Bools")]
    public bool randomize = true;
    public bool hasTouchedRegion = false;

    void Start()
    {
        // The random range is in degrees and is converted to radians for the torque impulse.
        rb.AddTorque((Random.Range(-randomizationCoefficient, randomizationCoefficient)) * Mathf.Deg2Rad, ForceMode2D.Impulse);
        // Holding the squared cap lets FixedUpdate compare against sqrMagnitude without taking a
        // square root.
        sqrMaxVelocity = maxVelocity * maxVelocity;
    }

    void FixedUpdate() //Yavaşlama
    {
        Vector2 velocity = rb.linearVelocity;

        if(velocity.sqrMagnitude > sqrMaxVelocity)
        {
            // Keeps the direction and scales the speed down to exactly maxVelocity; slower balls
            // are left alone.
            rb.linearVelocity = velocity.normalized * maxVelocity;
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("bouncy1"))
        {
            // The push is proportional to the current velocity, so faster balls get a larger boost
            // off "bouncy1" objects.
            rb.AddForce(bouncy1Coefficient * rb.linearVelocity);
        }
        else if (collision.gameObject.CompareTag("antiball"))
        {
            // Destroy takes effect after the current frame, so the torque and sound below still
            // run for this collision.
            Destroy(this.gameObject);
        }
        if (randomize) {
            rb.AddTorque((Random.Range(-randomizationCoefficient, randomizationCoefficient)) * Mathf.Deg2Rad, ForceMode2D.Impulse);
        }
        audioSource.Play();
    }
}
