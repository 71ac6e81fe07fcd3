/*
 * Moves a UI tool under the pointer while it is dragged and, over the painting surface, stamps the
 * brush through PaintingManager's shared instance. Each drag event first places the tool at the
 * pointer inside its parent canvas. It then paints either one point or a chain of points from the
 * previous drag position, setting the brush texture and size on the shared material before every
 * stamp. The last position is kept between events and cleared when the drag ends, so each new drag
 * starts with a single stamp.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DraggableTool : MonoBehaviour,
    IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Color toolColor;
    public Texture2D brushTexture;
    public bool isEraser;

    public float brushScale = 1f;

    RectTransform rect;
    Canvas canvas;
    /// <summary>
    /// Null means there was no earlier event in this drag; it is updated on every drag event, even
    /// when the pointer is outside the painting surface.
    /// </summary>
    Vector2? lastScreenPos;

    void Awake()
    {
        rect = GetComponent<RectTransform>();
        canvas = GetComponentInParent<Canvas>();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Called when drag starts
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 screenPos = eventData.position;

        //Update brush visual
        Vector2 localPos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            canvas.transform as RectTransform,
            screenPos,
            canvas.worldCamera,
            out localPos
        );
        rect.anchoredPosition = localPos;

        //Paint only if inside canvas
        if (RectTransformUtility.RectangleContainsScreenPoint(
            PaintingManager.Instance.paintCanvas.rectTransform,
            screenPos,
            canvas.worldCamera))
        {
            if (!lastScreenPos.HasValue)
            {
                PaintPoint(screenPos);
            }
            else
            {
                Vector2 start = lastScreenPos.Value;
                Vector2 end = screenPos;
                float distance = Vector2.Distance(start, end);
                // One stamp per two screen pixels of travel: a 7-pixel move gives steps 4 and
                // stamps at t = 0, 0.25, 0.5, 0.75 and 1, so a fast drag leaves no gaps.
                int steps = Mathf.CeilToInt(distance / 2f); // fine-grained fill

                for (int i = 0; i <= steps; i++)
                {
                    Vector2 interp = Vector2.Lerp(start, end, i / (float)steps);
                    PaintPoint(interp);
                }
            }
        }

        lastScreenPos = screenPos;
    }

    float CalculateBrushSize()
    {
        RectTransform canvasRect = PaintingManager.Instance.paintCanvas.rectTransform;

        // Visual size based on the tool's rect width and brushScale
        float brushWidth = rect.rect.width * brushScale;

        float canvasWidth = canvasRect.rect.width;

        // Half the tool's scaled width as a fraction of the canvas width: a 100-wide tool at scale
        // 1 on an 800-wide canvas gives 50 / 800 = 0.0625.
        return (brushWidth * 0.5f) / canvasWidth;
    }

    void PaintPoint(Vector2 screenPos)
    {
        // Calculate and SET shader brush size
        float cleanerBrushSize = CalculateBrushSize();
        PaintingManager.Instance.brushMaterial.SetTexture("_BrushTex", brushTexture);
        PaintingManager.Instance.brushMaterial.SetFloat("_BrushSize", cleanerBrushSize);

        // Eraser or color
        if (isEraser)
            PaintingManager.Instance.PaintEraser(screenPos);
        else
            PaintingManager.Instance.PaintColor(screenPos, toolColor);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        lastScreenPos = null;
    }
}
