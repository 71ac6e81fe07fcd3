using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The packing desk's run: shared desk objects (cursor, the held object's shadow, the order desk,
/// the cat) and the office camera.
/// </summary>
public class RunManager : MonoBehaviour
{
    public static RunManager instance;

    public CursorController cursorController;
    public GameObject shadow;
    public OrdersController orders;
    public CatController cat;

    /// <summary>Set while a new work day has not started at the desk yet.</summary>
    public bool NewDay;

    /// <summary>Camera spots by id (0 the desk, 3 the office...).</summary>
    public Transform[] cameraSpots;
    public float cameraMoveDuration = 0.5f;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Eases the main camera to cameraSpots[spotId], keeping its z.
    /// </summary>
    public IEnumerator moveCamera(int spotId)
    {
        Transform cam = Camera.main.transform;
        Vector3 start = cam.position;
        Vector3 target = new Vector3(cameraSpots[spotId].position.x, cameraSpots[spotId].position.y, start.z);
        float elapsed = 0f;
        while (elapsed < cameraMoveDuration)
        {
            elapsed += Time.deltaTime;
            cam.position = Vector3.Lerp(start, target, Mathf.Clamp01(elapsed / cameraMoveDuration));
            yield return null;
        }
        cam.position = target;
    }

    /// <summary>
    /// Starts the current scene over.
    /// </summary>
    public void resetScene()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
