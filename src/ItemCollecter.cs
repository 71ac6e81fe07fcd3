using UnityEngine;

/// <summary>
/// Something an item can be handed to: an item that comes into its trigger is given to GetItem.
/// </summary>
public abstract class ItemCollecter : MonoBehaviour
{
    public abstract void GetItem(Item item);

    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        Item item = collision.GetComponent<Item>();
        if (item != null)
        {
            GetItem(item);
        }
    }
}
