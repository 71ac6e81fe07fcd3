// Stand-in for the mouse part of UnityEngine.EventSystems.StandaloneInputModule (not a public Unity type): reads
// the pointer from the legacy Input each frame and sends the events. For each of the three buttons: on press,
// pointer-down to the hit or its first handling parent (the click target is the first IPointerClickHandler up the
// parents when none handles down) and initialize-potential-drag to the first drag handler; once the pointer has
// moved pixelDragThreshold pixels while pressed, begin-drag, then drag on each move (pointer-up goes to the pressed
// object then, when it is not the dragged one); on release, pointer-up, click when released over the pressed
// object's click handler, drop to the hit's first drop handler when dragging, end-drag. Enter and exit go to the
// hit and each of its parents as the hovered object changes; the wheel sends scroll to the first scroll handler.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    internal sealed class PointerInput
    {
        readonly EventSystem m_EventSystem;
        readonly PointerEventData[] m_Buttons = new PointerEventData[3];
        readonly List<RaycastResult> m_Hits = new List<RaycastResult>();
        bool m_HasPosition;

        public PointerInput(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
            for (int i = 0; i < 3; i++)
                m_Buttons[i] = new PointerEventData(eventSystem) { pointerId = -1 - i, button = (PointerEventData.InputButton)i };
        }

        public bool IsOverGameObject(int pointerId)
        {
            foreach (PointerEventData d in m_Buttons)
                if (d.pointerId == pointerId || pointerId < 0 && d.pointerId == -1) return d.pointerEnter != null;
            return false;
        }

        public void Process()
        {
            Vector2 position = Input.mousePosition;
            PointerEventData left = m_Buttons[0];
            Vector2 delta = m_HasPosition ? position - left.position : Vector2.zero;
            m_HasPosition = true;

            left.position = position;
            m_EventSystem.RaycastAll(left, m_Hits);
            RaycastResult hit = FirstHit(m_Hits);
            m_Hits.Clear();

            for (int i = 0; i < 3; i++)
            {
                PointerEventData data = m_Buttons[i];
                data.position = position;
                data.delta = delta;
                data.scrollDelta = i == 0 ? Input.mouseScrollDelta : Vector2.zero;
                data.pointerCurrentRaycast = hit;
                GameObject over = hit.gameObject;
                ProcessPress(data, over, Input.GetMouseButtonDown(i), Input.GetMouseButtonUp(i));
                if (i == 0) HandlePointerExitAndEnter(data, over);
                ProcessDrag(data);
            }

            if (left.IsScrolling())
            {
                GameObject scrollHandler = ExecuteEvents.GetEventHandler<IScrollHandler>(hit.gameObject);
                ExecuteEvents.ExecuteHierarchy(scrollHandler, left, ExecuteEvents.scrollHandler);
            }
        }

        static RaycastResult FirstHit(List<RaycastResult> hits)
        {
            foreach (RaycastResult r in hits)
                if (r.gameObject != null) return r;
            return new RaycastResult();
        }

        void ProcessPress(PointerEventData data, GameObject over, bool pressed, bool released)
        {
            if (pressed)
            {
                data.eligibleForClick = true;
                data.delta = Vector2.zero;
                data.dragging = false;
                data.useDragThreshold = true;
                data.pressPosition = data.position;
                data.pointerPressRaycast = data.pointerCurrentRaycast;

                // Pressing outside the selected object's select handler clears the selection.
                if (ExecuteEvents.GetEventHandler<ISelectHandler>(over) != m_EventSystem.currentSelectedGameObject)
                    m_EventSystem.SetSelectedGameObject(null, data);

                GameObject newPressed = ExecuteEvents.ExecuteHierarchy(over, data, ExecuteEvents.pointerDownHandler);
                if (newPressed == null) newPressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);

                float time = Time.unscaledTime;
                if (newPressed != null && newPressed == data.lastPress && time - data.clickTime < 0.3f) data.clickCount++;
                else data.clickCount = 1;
                data.clickTime = time;

                data.pointerPress = newPressed;
                data.rawPointerPress = over;
                data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(over);
                if (data.pointerDrag != null) ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.initializePotentialDrag);
            }

            if (released)
            {
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);

                GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
                if (data.pointerPress != null && data.pointerPress == clickHandler && data.eligibleForClick)
                {
                    data.pointerClick = clickHandler;
                    ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
                }
                if (data.pointerDrag != null && data.dragging)
                    ExecuteEvents.ExecuteHierarchy(over, data, ExecuteEvents.dropHandler);

                data.eligibleForClick = false;
                data.pointerPress = null;
                data.rawPointerPress = null;
                data.pointerClick = null;

                if (data.pointerDrag != null && data.dragging)
                    ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
                data.dragging = false;
                data.pointerDrag = null;

                // What the pointer went over while pressed now gets its enter.
                if (data.button == PointerEventData.InputButton.Left && over != data.pointerEnter)
                {
                    HandlePointerExitAndEnter(data, null);
                    HandlePointerExitAndEnter(data, over);
                }
            }
        }

        void ProcessDrag(PointerEventData data)
        {
            if (!data.IsPointerMoving() || data.pointerDrag == null) return;

            if (!data.dragging)
            {
                float threshold = m_EventSystem.pixelDragThreshold;
                if (!data.useDragThreshold || (data.pressPosition - data.position).sqrMagnitude >= threshold * threshold)
                {
                    ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.beginDragHandler);
                    data.dragging = true;
                }
            }

            if (data.dragging)
            {
                // A drag taken by another object than the pressed one ends the press: no click.
                if (data.pointerPress != data.pointerDrag)
                {
                    ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
                    data.eligibleForClick = false;
                    data.pointerPress = null;
                    data.rawPointerPress = null;
                }
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
            }
        }

        /// <summary>Sends exit to the old hovered chain and enter to the new one, below their common parent.</summary>
        void HandlePointerExitAndEnter(PointerEventData data, GameObject newEnter)
        {
            if (newEnter == null || data.pointerEnter == null)
            {
                foreach (GameObject g in data.hovered.ToArray())
                    ExecuteEvents.Execute(g, data, ExecuteEvents.pointerExitHandler);
                data.hovered.Clear();
                if (newEnter == null)
                {
                    data.pointerEnter = null;
                    return;
                }
            }

            if (data.pointerEnter == newEnter && newEnter != null) return;

            Transform common = CommonRoot(data.pointerEnter, newEnter);

            if (data.pointerEnter != null)
            {
                for (Transform t = data.pointerEnter.transform; t != null && t != common; t = t.parent)
                {
                    ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerExitHandler);
                    data.hovered.Remove(t.gameObject);
                }
            }

            data.pointerEnter = newEnter;
            if (newEnter != null)
            {
                for (Transform t = newEnter.transform; t != null && t != common; t = t.parent)
                {
                    ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
                    data.hovered.Add(t.gameObject);
                }
            }
        }

        static Transform CommonRoot(GameObject a, GameObject b)
        {
            if (a == null || b == null) return null;
            for (Transform t = a.transform; t != null; t = t.parent)
                if (b.transform.IsChildOf(t)) return t;
            return null;
        }

        /// <summary>The EventSystem went away: what was hovered gets its exit, drags end.</summary>
        public void Release()
        {
            foreach (PointerEventData data in m_Buttons)
            {
                if (data.pointerDrag != null && data.dragging) ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
                data.pointerDrag = null;
                data.dragging = false;
                data.pointerPress = null;
                data.eligibleForClick = false;
            }
            HandlePointerExitAndEnter(m_Buttons[0], null);
        }
    }
}
