using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UIElements;
using TMPro;

public class LayoutText : MonoBehaviour
{
    IEnumerator TranslateUI()
    {
        // Waits until the end of the frame so the text has its final size before layouts are
        // rebuilt.
        yield return new WaitForEndOfFrame(); // Wait a frame for the UI to update before the final setup so that we dont not alter the contents

        LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
        // The parent is rebuilt too so its size follows the text; a parent is required.
        LayoutRebuilder.ForceRebuildLayoutImmediate(this.transform.parent.gameObject.GetComponent<RectTransform>());


    }
    private void OnEnable()
    {
        // Only objects with a TextMeshProUGUI are rebuilt.
        if (gameObject.GetComponent<TextMeshProUGUI>())
        {
            StartCoroutine(TranslateUI());
        }

    }
}
