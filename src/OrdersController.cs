using UnityEngine;

/// <summary>
/// The packing desk's order area: where an item box taken off the conveyor goes back to.
/// </summary>
public class OrdersController : MonoBehaviour
{
    public Transform itemBoxResetFromConveyor;
}
