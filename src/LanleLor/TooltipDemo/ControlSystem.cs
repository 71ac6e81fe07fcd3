using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace LanleLor.TooltipDemo
{
    /// <summary>
    /// Finds, each frame, the ReactToPointer under the pointer: the top-most hit of Raycaster (the
    /// canvas that has the input, which Menu switches between itself and the game canvas; with none
    /// set, every raycaster), then the nearest ReactToPointer on it or its parents. An enabled one
    /// with a message fills and shows the tooltip panel; a left click on it selects it.
    /// </summary>
    public class ControlSystem : MonoBehaviour
    {
        public GraphicRaycaster Raycaster;
        public PointerViewController Pointer;
        public TextPanelViewController TextPanel;

        private readonly List<RaycastResult> hits = new List<RaycastResult>();

        void Update()
        {
            ReactToPointer target = FindTarget();

            if (TextPanel != null)
            {
                if (target != null && !string.IsNullOrEmpty(target.TooltipMessage))
                {
                    TextPanel.Label = target.TooltipMessage;
                    View.Show(TextPanel);
                }
                else
                {
                    View.Hide(TextPanel);
                }
            }

            if (target != null && Input.GetMouseButtonDown(0))
            {
                target.Select();
            }
        }

        private ReactToPointer FindTarget()
        {
            if (EventSystem.current == null)
            {
                return null;
            }

            PointerEventData pointerData = new PointerEventData(EventSystem.current)
            {
                position = Input.mousePosition
            };
            hits.Clear();
            if (Raycaster != null)
            {
                Raycaster.Raycast(pointerData, hits);
            }
            else
            {
                EventSystem.current.RaycastAll(pointerData, hits);
            }

            foreach (RaycastResult hit in hits)
            {
                // The cursor and the tooltip follow the pointer; they are never what it points at.
                if (hit.gameObject == null || IsPartOf(hit.gameObject, Pointer) || IsPartOf(hit.gameObject, TextPanel))
                {
                    continue;
                }
                ReactToPointer reactToPointer = hit.gameObject.GetComponentInParent<ReactToPointer>();
                return reactToPointer != null && reactToPointer.enabled ? reactToPointer : null;
            }
            return null;
        }

        private static bool IsPartOf(GameObject hit, MonoBehaviour view)
        {
            return view != null && hit.transform.IsChildOf(view.transform);
        }
    }
}
