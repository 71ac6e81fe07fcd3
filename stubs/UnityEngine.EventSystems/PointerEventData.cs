// Stand-in for UnityEngine.EventSystems.PointerEventData: the state of one mouse button's pointer as the
// EventSystem tracks it (position, delta, press, drag, hover) and hands it to the handlers.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        GameObject m_PointerPress;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
            eligibleForClick = false;
            pointerId = -1;
            position = Vector2.zero;
            delta = Vector2.zero;
            pressPosition = Vector2.zero;
            clickTime = 0f;
            clickCount = 0;
            scrollDelta = Vector2.zero;
            useDragThreshold = true;
            dragging = false;
            button = InputButton.Left;
        }

        /// <summary>The objects the pointer is over that got an enter event (the hit and its parents).</summary>
        public List<GameObject> hovered = new List<GameObject>();

        public GameObject pointerEnter { get; set; }
        /// <summary>The object that got the pointer-down (or would get the click); setting it keeps the old one in lastPress.</summary>
        public GameObject pointerPress
        {
            get { return m_PointerPress; }
            set
            {
                if (m_PointerPress == value) return;
                lastPress = m_PointerPress;
                m_PointerPress = value;
            }
        }
        public GameObject lastPress { get; private set; }
        public GameObject rawPointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public GameObject pointerClick { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public bool eligibleForClick { get; set; }
        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public float clickTime { get; set; }
        public int clickCount { get; set; }
        public Vector2 scrollDelta { get; set; }
        public bool useDragThreshold { get; set; }
        public bool dragging { get; set; }
        public InputButton button { get; set; }

        public Camera enterEventCamera { get { return pointerCurrentRaycast.module == null ? null : pointerCurrentRaycast.module.eventCamera; } }
        public Camera pressEventCamera { get { return pointerPressRaycast.module == null ? null : pointerPressRaycast.module.eventCamera; } }

        public bool IsPointerMoving() { return delta.sqrMagnitude > 0f; }
        public bool IsScrolling() { return scrollDelta.sqrMagnitude > 0f; }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Unlike Unity's PointerEventData.ToString, which also lists lastPointerPress, the
            // drag-threshold setting and the press raycast, this stub prints only position, delta,
            // eligibleForClick, the enter, press and drag objects, and the current raycast.
            sb.Append("<b>Position</b>: ").Append(position).Append('\n');
            sb.Append("<b>delta</b>: ").Append(delta).Append('\n');
            sb.Append("<b>eligibleForClick</b>: ").Append(eligibleForClick).Append('\n');
            sb.Append("<b>pointerEnter</b>: ").Append(pointerEnter).Append('\n');
            sb.Append("<b>pointerPress</b>: ").Append(pointerPress).Append('\n');
            sb.Append("<b>pointerDrag</b>: ").Append(pointerDrag).Append('\n');
            sb.Append("<b>Current Raycast:</b>\n").Append(pointerCurrentRaycast).Append('\n');
            return sb.ToString();
        }
    }
}
