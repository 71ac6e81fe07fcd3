using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// An item on the table. It is listed in GameManager.ItemsOnTable while it exists. The player drags it (into an
/// ItemCollecter's trigger, which takes it).
/// </summary>
public class Item : MonoBehaviour, IDragHandler
{
    public int ItemId;
    public float stopDelay = 1f;
    public float deleteDuration = 0.5f;

    private void Start()
    {
        if (GameManager.Instance != null && !GameManager.Instance.ItemsOnTable.Contains(this))
        {
            GameManager.Instance.ItemsOnTable.Add(this);
        }
    }

    private void OnDestroy()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.ItemsOnTable.Remove(this);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector3 point = Camera.main.ScreenToWorldPoint(eventData.position);
        transform.position = new Vector3(point.x, point.y, transform.position.z);
    }

    /// <summary>
    /// Moves the item to targetPos, shrinking it, then removes it.
    /// </summary>
    public IEnumerator Delete(Vector3 targetPos)
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.ItemsOnTable.Remove(this);
        }
        Vector3 startPos = transform.position;
        Vector3 startScale = transform.localScale;
        float elapsed = 0f;
        while (elapsed < deleteDuration)
        {
            elapsed += Time.deltaTime;
            float t = Mathf.Clamp01(elapsed / deleteDuration);
            transform.position = Vector3.Lerp(startPos, targetPos, t);
            transform.localScale = Vector3.Lerp(startScale, Vector3.zero, t);
            yield return null;
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// Brings the item to rest stopDelay seconds after a push.
    /// </summary>
    public IEnumerator StopRigidbody()
    {
        yield return new WaitForSeconds(stopDelay);
        Rigidbody2D body = GetComponent<Rigidbody2D>();
        body.linearVelocity = Vector2.zero;
        body.angularVelocity = 0f;
    }
}
