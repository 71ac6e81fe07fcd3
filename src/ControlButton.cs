/*
 * Whenever enabled, shows the keyboard icon; the other assigned control icons are held but not
 * picked in this code.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlButton : MonoBehaviour
{
    public Image ControlImage;
    public Sprite KeyboardControlIcon;
    public Sprite XboxControlIcon;
    public Sprite PlaystationControlIcon;
    public Sprite SteamDeckControlIcon;

    public void OnEnable()
    {
        ControlImage.sprite = KeyboardControlIcon;
    }
  
}
