/*
 * Marks the point where the blower paints. 2D trigger contacts with objects tagged SandLayer set
 * or clear the canvas and its PaintingManager, and Blower calls PaintPoint with screen positions.
 * Each call sends the brush texture and size to the brush material only when they change, paints
 * colour or erases, and emits a five-particle sand burst pointing away from blowerOrigin. Blower
 * also reads and writes lastScreenPos to join paint points into lines.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BlowerIndicator : MonoBehaviour, IBeginDragHandler
{
    public Color toolColor;
    public Texture2D brushTexture;
    public float brushScale = 1f;
    public bool isEraser;

    public GameObject currentCanvas;
    public bool isBeingHeld = false;
    public bool isReturningToOrgPos;

    [SerializeField] private Vector3 orgPos;
    [SerializeField] private Transform orgParent;

    private RectTransform rect;
    private Canvas canvas;
    /// <summary>
    /// Null marks the start of a stroke, where only a single point is painted.
    /// </summary>
    public Vector2? lastScreenPos = null;

    public GameObject sandFXPrefab;
    private ParticleSystem sandFX;

    public Transform blowerOrigin;

    private PaintingManager paintingManager;
    private RectTransform canvasRect;

    private Texture2D lastBrushTex;
    /// <summary>
    /// The -1 value, together with lastBrushTex set to null, makes the first PaintPoint after each
    /// cache send the size and texture to the material.
    /// </summary>
    private float lastBrushSize = -1f;
    private void Awake()
    {
        rect = GetComponent<RectTransform>();
        canvas = GetComponentInParent<Canvas>();
    }
    private void Start()
    {
        orgPos = transform.position;
        orgParent = transform.parent;
        if (sandFXPrefab != null)
        {
            // One particle system is instantiated at Start without a parent and reused for every
            // burst.
            GameObject fx = Instantiate(sandFXPrefab);
            sandFX = fx.GetComponent<ParticleSystem>();
        }
        if(GameManagerTB.Instance.ownedElectronicsUpgrades.Contains(1220))
        {
            brushScale = 2f;
        }
    }
    private void CacheCanvas()
    {
        if (currentCanvas == null)
        {
            return;
        }

        paintingManager = currentCanvas.GetComponent<PaintingManager>();
        canvasRect = currentCanvas.GetComponent<RectTransform>();

        lastBrushTex = null;
        lastBrushSize = -1f;
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collision.CompareTag("SandLayer")) return;

        currentCanvas = collision.gameObject;
        CacheCanvas();
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (!collision.CompareTag("SandLayer")) return;

        // Leaving a sand layer drops the canvas, so PaintPoint does nothing until another
        // SandLayer trigger is entered.
        currentCanvas = null;
        paintingManager = null;
        canvasRect = null;
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        orgPos = transform.position;
        orgParent = transform.parent;
        LeanTween.rotateZ(gameObject, 0f, 0.25f).setOnComplete(() =>
        {
            transform.GetChild(0).gameObject.SetActive(true);
        });
    }
    private float CalculateBrushSize()
    {
        if (paintingManager == null)
        {
            return 0f;
        }

        RectTransform canvasRect = paintingManager.paintCanvas.rectTransform;

        float brushWorldSize = rect.rect.width * brushScale;
        float canvasWidthPixels = canvasRect.rect.width;

        // Brush size is half the scaled indicator width as a fraction of canvas width. Example: a
        // 40-wide indicator at scale 2 gives 80, half is 40, and on a 400-wide canvas the size is
        // 0.1.
        float brushSize = (brushWorldSize * 0.5f) / canvasWidthPixels;

        return brushSize;
    }
    public void PaintPoint(Vector2 screenPos)
    {
        if (paintingManager == null)
        {
            return;
        }

        float targetBrushSize = CalculateBrushSize();
        if (lastBrushTex != brushTexture)
        {
            paintingManager.brushMaterial.SetTexture("_BrushTex", brushTexture);
            lastBrushTex = brushTexture;
        }
        // The approximate comparison avoids setting the float again when only rounding differs.
        if (!Mathf.Approximately(lastBrushSize, targetBrushSize))
        {
            paintingManager.brushMaterial.SetFloat("_BrushSize", targetBrushSize);
            lastBrushSize = targetBrushSize;
        }

        if (isEraser)
        {
            paintingManager.PaintEraser(screenPos);
        }
        else
        {
            paintingManager.PaintColor(screenPos, toolColor);
        }


        if (sandFX != null && currentCanvas != null)
        {
            Vector3 worldPos;
            RectTransformUtility.ScreenPointToWorldPointInRectangle(
                currentCanvas.GetComponent<RectTransform>(),
                screenPos,
                canvas.worldCamera,
                out worldPos
            );

            // Particles fly from the nozzle toward the painted point. Spread of ±0.5 scaled by 0.3
            // adds up to ±0.15 per axis, and speed is 4–8.
            Vector3 dir = (worldPos - blowerOrigin.position).normalized;

            // Emit a small burst each time paint is applied
            for (int i = 0; i < 5; i++)
            {
                var emit = new ParticleSystem.EmitParams();

                emit.position = worldPos;

                // Spread: force outward with slight random scatter
                Vector3 spread = new Vector3(
                    Random.Range(-0.5f, 0.5f),
                    Random.Range(-0.5f, 0.5f),
                    0
                );

                emit.velocity = (dir + spread * 0.3f) * Random.Range(4f, 8f);
                emit.startSize = Random.Range(0.05f, 0.12f);
                emit.startLifetime = Random.Range(0.4f, 1f);

                sandFX.Emit(emit, 1);
            }
        }
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        lastScreenPos = null;
    }
}
