/*
 * Endlessly ping-pongs the object's y position to 10, taking 5 s each way.
 */
using UnityEngine;

public class Tide : MonoBehaviour
{
    private void Start()
    {
        LeanTween.moveY(gameObject, 10f, 5f).setEaseInQuart().setDelay(1f).setLoopPingPong();
    }
}
