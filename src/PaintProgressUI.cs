/*
 * Polls PaintingManager's cached percentage every updateInterval seconds and shows it as a bar
 * fill and a one-decimal label, so 42.5 gives a fill of 0.425 and "42.5%".
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PaintProgressUI : MonoBehaviour
{
    public Image progressBar;
    public TMP_Text percentageText;

    public float updateInterval = 0.2f;

    private float timer;

    void Update()
    {
        timer += Time.deltaTime;

        if (timer >= updateInterval)
        {
            timer = 0f;
            UpdateProgress();
        }
    }

    void UpdateProgress()
    {
        float painted = PaintingManager.Instance.GetPaintedPercentage();

        // Update bar fill (0 → 1)
        progressBar.fillAmount = Mathf.Clamp01(painted / 100f);

        // Update text
        if (percentageText != null)
        {
            percentageText.text = painted.ToString("F1") + "%";
        }
    }
}
