/*
 * Drags the basket sideways with the pointer during a running round, keeping it between minX and
 * maxX and moving basketFront along with it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FruitBasket : MonoBehaviour, IPointerDownHandler, IDragHandler
{
    private Vector3 _startPosition;
    private Vector2 _lastMousePosition;

    [Header("Movement Limits")]
    public float minX = -5f;
    public float maxX = 5f;

    [Header("Settings")]
    public float sensitivity = 0.01f;
    public Transform basketFront;

    public void OnPointerDown(PointerEventData eventData)
    {
        _startPosition = transform.position;
        _lastMousePosition = eventData.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (FruitCollectorMinigameManager.Instance.remainingTime > 0)
        {
            // Motion is measured as a fraction of screen width: 200 px on a 1000 px screen is 0.2,
            // and times sensitivity 0.01 that moves the basket 0.002 world units.
            float deltaScreenX = (eventData.position - _lastMousePosition).x / Screen.width;
            float newXPosition = transform.position.x + (deltaScreenX * sensitivity);
            newXPosition = Mathf.Clamp(newXPosition, minX, maxX);
            transform.position = new Vector3(newXPosition, transform.position.y, transform.position.z);
            basketFront.position = new Vector3(newXPosition, transform.position.y, transform.position.z);
            // Storing the position makes each drag event add only its own step.
            _lastMousePosition = eventData.position;
        }
    }
}
