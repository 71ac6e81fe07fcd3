/*
 * Keeps this object at the pointer's Position plus Offset, reapplied each LateUpdate so it follows
 * the pointer.
 */
using UnityEngine;

namespace LanleLor.TooltipDemo
{
    public class Tooltip : MonoBehaviour
    {
        public Vector2 Offset;
        public PointerViewController Pointer;

        void Start()
        {
        }

        void LateUpdate()
        {
            transform.position = Pointer.Position + Offset;
        }
    }
}
