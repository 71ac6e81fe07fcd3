using System.Collections;
using UnityEngine;

/// <summary>
/// A tool lying on the map (a Rigidbody2D body); StopRigidbody brings it to rest some time after a
/// push.
/// </summary>
public class Tool : MonoBehaviour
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
