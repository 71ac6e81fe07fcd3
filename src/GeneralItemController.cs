using System.Collections;
using UnityEngine;

/// <summary>
/// An order item on the packing desk. While held over a box it may not overlap an item already
/// packed (needToResetPos). After a drop (itemStatusControl) it goes into the box it lies wholly
/// inside, stays in its own box if still wholly inside it, or else goes out onto the desk.
/// </summary>
public class GeneralItemController : MonoBehaviour
{
    public bool inBox;
    public bool inHandForBoxControl;
    public bool canResetToBox;
    public bool needToResetPos;

    private Transform deskParent;
    private BoxInsidesController overlappingBox;

    private void Awake()
    {
        deskParent = transform.parent;
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (!inHandForBoxControl)
        {
            return;
        }
        BoxInsidesController box = collision.GetComponent<BoxInsidesController>();
        if (box != null)
        {
            overlappingBox = box;
        }
        GeneralItemController other = collision.GetComponent<GeneralItemController>();
        if (other != null && other != this && other.inBox)
        {
            needToResetPos = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        BoxInsidesController box = collision.GetComponent<BoxInsidesController>();
        if (box != null && box == overlappingBox)
        {
            overlappingBox = null;
        }
        GeneralItemController other = collision.GetComponent<GeneralItemController>();
        if (other != null && other != this && other.inBox)
        {
            needToResetPos = false;
        }
    }

    /// <summary>
    /// Runs after the drop, once ObjectMovement's own reset (0.155 s) has had its turn.
    /// </summary>
    public IEnumerator itemStatusControl()
    {
        yield return new WaitForSeconds(0.2f);

        Collider2D itemCollider = GetComponent<Collider2D>();
        BoxInsidesController currentBox = transform.parent != null ? transform.parent.GetComponent<BoxInsidesController>() : null;

        if (!needToResetPos && overlappingBox != null && overlappingBox.IsFullyInside(itemCollider))
        {
            overlappingBox.putItemInside(gameObject);
        }
        else if (currentBox != null && currentBox.IsFullyInside(itemCollider))
        {
            inBox = true;
        }
        else
        {
            if (currentBox != null)
            {
                transform.SetParent(deskParent, true);
            }
            inBox = false;
            itemCollider.isTrigger = false;
        }

        canResetToBox = false;
        inHandForBoxControl = false;
        needToResetPos = false;
        overlappingBox = null;
    }
}
