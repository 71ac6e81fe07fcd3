using UnityEngine;


//This script is used to change the position of the wave curtain.
public class WaveCurtain : MonoBehaviour
{
    void Start()
    {
        // Integer division: a 1080 px screen gives -540, and 1081 also gives -540.
        gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, (- Screen.height / 2));
    }
}
