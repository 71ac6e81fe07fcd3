using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Test_SendToMap : MonoBehaviour
{
    private float lastClickTime;
    /// <summary>
    /// In seconds: two clicks within 0.3 s count as a double click.
    /// </summary>
    private float doubleClickThreshold = 0.3f;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnMouseDown()
    {
    }
}
