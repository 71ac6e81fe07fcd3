using UnityEngine;

/// <summary>
/// The inside of a packing box: a trigger area that holds the items put in it as children.
/// </summary>
public class BoxInsidesController : MonoBehaviour
{
    /// <summary>
    /// True when the item's bounds lie wholly within this area's bounds (x and y).
    /// </summary>
    public bool IsFullyInside(Collider2D itemCollider)
    {
        Bounds area = GetComponent<Collider2D>().bounds;
        Bounds item = itemCollider.bounds;
        return item.min.x >= area.min.x && item.max.x <= area.max.x
            && item.min.y >= area.min.y && item.max.y <= area.max.y;
    }

    /// <summary>
    /// Takes the item in: it becomes a child of the box, stops moving and rides along as a trigger.
    /// </summary>
    public void putItemInside(GameObject item)
    {
        item.transform.SetParent(transform, true);

        Rigidbody2D itemBody = item.GetComponent<Rigidbody2D>();
        if (itemBody != null)
        {
            itemBody.linearVelocity = Vector2.zero;
            itemBody.angularVelocity = 0f;
        }
        item.GetComponent<Collider2D>().isTrigger = true;

        GeneralItemController itemController = item.GetComponent<GeneralItemController>();
        if (itemController != null)
        {
            itemController.inBox = true;
        }
    }
}
