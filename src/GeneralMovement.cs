using System.Collections;
using UnityEngine;

/// <summary>
/// A moving creature on the table (a Rigidbody2D body); StopRigidbody brings it to rest some time
/// after a push.
/// </summary>
public class GeneralMovement : MonoBehaviour
{
    public float stopDelay = 1f;

    public IEnumerator StopRigidbody()
    {
        yield return new WaitForSeconds(stopDelay);
        Rigidbody2D body = GetComponent<Rigidbody2D>();
        body.linearVelocity = Vector2.zero;
        body.angularVelocity = 0f;
    }
}
