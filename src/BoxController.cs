using UnityEngine;

/// <summary>
/// A packing box. ObjectMovement drags it; while it is held its lids stop colliding and the items
/// inside it can't be grabbed on their own. Trigger zones tagged "Conveyor" and "TruckArea" mark
/// where it stands.
/// </summary>
public class BoxController : MonoBehaviour
{
    public Rigidbody2D rb;
    public Collider2D[] lids;

    public bool isItemBox;
    public bool hasCat;
    public bool inConveyor;
    public bool inTruckArea;

    private void Awake()
    {
        if (rb == null)
        {
            rb = GetComponent<Rigidbody2D>();
        }
    }

    public void disableLids()
    {
        foreach (Collider2D lid in lids)
        {
            lid.enabled = false;
        }
    }

    public void enableLids()
    {
        foreach (Collider2D lid in lids)
        {
            lid.enabled = true;
        }
    }

    /// <summary>
    /// Lets the items inside the box be grabbed (true) or not (false).
    /// </summary>
    public void ItemInteractionControl(bool canInteract)
    {
        foreach (GeneralItemController item in GetComponentsInChildren<GeneralItemController>())
        {
            ObjectMovement movement = item.GetComponent<ObjectMovement>();
            if (movement != null)
            {
                movement.canMove = canInteract;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Conveyor"))
        {
            inConveyor = true;
        }
        else if (collision.CompareTag("TruckArea"))
        {
            inTruckArea = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Conveyor"))
        {
            inConveyor = false;
        }
        else if (collision.CompareTag("TruckArea"))
        {
            inTruckArea = false;
        }
    }
}
