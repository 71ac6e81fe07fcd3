using System;
using UnityEngine;

namespace LanleLor.TooltipDemo
{
    /// <summary>
    /// Marks an object the pointer reacts to. While enabled, ControlSystem shows TooltipMessage when
    /// the pointer is over the object (an empty message shows nothing) and raises
    /// OnPointerSelected when it is clicked.
    /// </summary>
    public class ReactToPointer : MonoBehaviour
    {
        public string TooltipMessage;

        public event Action OnPointerSelected;

        public void Select()
        {
            if (OnPointerSelected != null)
            {
                OnPointerSelected();
            }
        }
    }
}
