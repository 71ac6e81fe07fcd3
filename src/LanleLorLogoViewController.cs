/*
 * Opens an external web page when the assigned ReactToPointer reports that it was selected, using
 * the event it exposes.
 */
using UnityEngine;
using UnityEngine.InputSystem.UI;
using LanleLor.TooltipDemo;

public class LanleLorLogoViewController : MonoBehaviour
{
    public ReactToPointer ReactToPointer;
    void Start()
    {
        ReactToPointer.OnPointerSelected += () =>
            {
                Application.OpenURL("https://lanlelor.studio");
            };
    }

    void Update()
    {

    }
}
