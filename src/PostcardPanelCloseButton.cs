/*
 * Fades the object named PostcardPanel(Clone) out over 0.25 s, then destroys it, finding it by
 * name at both points.
 */
using UnityEngine;

public class PostcardPanelCloseButton : MonoBehaviour
{
	public void ClosePanel()
	{
		LeanTween.alphaCanvas(GameObject.Find("PostcardPanel(Clone)").GetComponent<CanvasGroup>(), 0f, 0.25f)
			.setOnComplete(() => 
			{
				Destroy(GameObject.Find("PostcardPanel(Clone)"));
			});
	}
}
