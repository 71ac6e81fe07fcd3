using UnityEngine;

/// <summary>
/// The desk cat. Once the cat pillow is unlocked it lies on the pillow.
/// </summary>
public class CatController : MonoBehaviour
{
    public Transform pillowSpot;

    public void goPillow()
    {
        transform.position = pillowSpot.position;
    }
}
