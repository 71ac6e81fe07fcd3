/*
 * Rebuilds the layout of a TextMeshPro label and then its parent at the end of the frame, after
 * Start and after each enable, so containers resize to text that changed during that frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class RefreshNeededText : MonoBehaviour
{
	void Start()
	{
		if (GetComponent<TextMeshProUGUI>())
		{
			StartCoroutine(RefreshTextHolder());
		}
	}

	void RepeatStart()
	{
		// Unlike Start and OnEnable, this does not check for a TextMeshProUGUI itself.
		StartCoroutine(RefreshTextHolder());
	}

	IEnumerator RefreshTextHolder()
	{
		yield return new WaitForEndOfFrame();

		LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
		LayoutRebuilder.ForceRebuildLayoutImmediate(transform.parent.gameObject.GetComponent<RectTransform>());
	}

	public void OnEnable()
	{
		if (GetComponent<TextMeshProUGUI>())
		{
			RepeatStart();
		}
	}
}
