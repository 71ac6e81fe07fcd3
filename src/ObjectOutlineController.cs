/*
 * Copies the sprite of the nearest SpriteRenderer on this object or its parents into every mask at
 * start.
 */
using UnityEngine;

public class ObjectOutlineController : MonoBehaviour
{
    public SpriteMask[] masks;

    void Start()
    {
        Sprite sprite = GetComponentInParent<SpriteRenderer>().sprite;
        for (int i = 0; i < masks.Length; i++)
        {
            masks[i].sprite = sprite;
        }
    }
}
