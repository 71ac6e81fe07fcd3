using UnityEngine;

/// <summary>
/// Lets indicators, messages, arrows and leaving visitors go: the object's CanvasGroup fades out
/// over half a second, then the object is destroyed.
/// </summary>
public class FadeAndDestroyObject : MonoBehaviour
{
    public void FadeAndDestroy()
    {
        LeanTween.alphaCanvas(GetComponent<CanvasGroup>(), 0f, 0.5f).setOnComplete(() =>
        {
            // A second call, or another script, may have destroyed it already.
            if (this != null)
            {
                Destroy(gameObject);
            }
        });
    }
}
