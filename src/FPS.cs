/*
 * Draws a frame-rate readout in the top-left corner, refreshed every 0.1 seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// FPS counter

public class FPS : MonoBehaviour
{
    float count;
    IEnumerator Start()
    {
        GUI.depth = 2;
        while (true)
        {
            // Uses the last frame's unscaled time, so changing timeScale does not skew it; e.g.
            // 0.02 s gives 50.
            count = (1f / Time.unscaledDeltaTime);
            yield return new WaitForSeconds(0.1f);
        }
    }

    void OnGUI()
    {
        Rect rect = new Rect(5, 5, 85, 25);
        string text = string.Format("FPS: {0}", Mathf.Round(count));
        Texture Background = Texture2D.linearGrayTexture;
        GUI.DrawTexture(rect, Background, ScaleMode.StretchToFill);
        GUI.color = Color.black;
        GUI.skin.label.fontSize = 18;
        GUI.Label(rect, text);
    }
}
