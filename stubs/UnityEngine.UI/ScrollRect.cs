// Stand-in for UnityEngine.UI.ScrollRect: moves its content inside its viewport. The normalized position (0 =
// left/bottom edge of the content at the viewport's, 1 = right/top) is read from and written to the content's
// position; dragging (left button) and the mouse wheel move the content too, kept inside the viewport unless the
// movement is Unrestricted (no elastic overshoot and no inertia here). onValueChanged is called in LateUpdate
// when the content moved, as in Unity.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }

        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] RectTransform m_Content;
        [SerializeField] bool m_Horizontal = true;
        [SerializeField] bool m_Vertical = true;
        [SerializeField] MovementType m_MovementType = MovementType.Elastic;
        [SerializeField] float m_Elasticity = 0.1f;
        [SerializeField] bool m_Inertia = true;
        [SerializeField] float m_DecelerationRate = 0.135f;
        [SerializeField] float m_ScrollSensitivity = 1f;
        [SerializeField] RectTransform m_Viewport;
        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        [NonSerialized] Vector2 m_Velocity;
        [NonSerialized] bool m_Dragging;
        [NonSerialized] Vector2 m_PointerStartLocal;
        [NonSerialized] Vector3 m_ContentStartPosition;
        [NonSerialized] Rect m_PrevContentBounds;
        [NonSerialized] bool m_HasPrev;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
        public MovementType movementType { get { return m_MovementType; } set { m_MovementType = value; } }
        public float elasticity { get { return m_Elasticity; } set { m_Elasticity = value; } }
        public bool inertia { get { return m_Inertia; } set { m_Inertia = value; } }
        public float decelerationRate { get { return m_DecelerationRate; } set { m_DecelerationRate = value; } }
        public float scrollSensitivity { get { return m_ScrollSensitivity; } set { m_ScrollSensitivity = value; } }
        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }

        protected RectTransform viewRect { get { return m_Viewport != null ? m_Viewport : (RectTransform)transform; } }

        public void StopMovement() { m_Velocity = Vector2.zero; }

        // ---- bounds, in the viewport's local space ----

        Rect ViewBounds() { return viewRect.rect; }

        Rect ContentBounds()
        {
            Vector3[] corners = new Vector3[4];
            m_Content.GetWorldCorners(corners);
            RectTransform view = viewRect;
            Vector2 min = new Vector2(float.MaxValue, float.MaxValue), max = new Vector2(float.MinValue, float.MinValue);
            foreach (Vector3 c in corners)
            {
                Vector3 p = view.InverseTransformPoint(c);
                min = Vector2.Min(min, p);
                max = Vector2.Max(max, p);
            }
            return new Rect(min, max - min);
        }

        // ---- normalized position ----

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set { SetNormalizedPosition(value.x, 0); SetNormalizedPosition(value.y, 1); }
        }
        public float horizontalNormalizedPosition { get { return GetNormalizedPosition(0); } set { SetNormalizedPosition(value, 0); } }
        public float verticalNormalizedPosition { get { return GetNormalizedPosition(1); } set { SetNormalizedPosition(value, 1); } }

        float GetNormalizedPosition(int axis)
        {
            if (m_Content == null) return 0f;
            Rect view = ViewBounds(), content = ContentBounds();
            float hidden = content.size[axis] - view.size[axis];
            if (hidden <= 0f) return view.min[axis] > content.min[axis] ? 1f : 0f;
            return (view.min[axis] - content.min[axis]) / hidden;
        }

        protected virtual void SetNormalizedPosition(float value, int axis)
        {
            if (m_Content == null) return;
            Rect view = ViewBounds(), content = ContentBounds();
            // When the content is smaller than the view, hidden is negative and this still moves
            // it: a value of 1 with hidden at -50 puts the content's left edge 50 units right of
            // the view's. Unity widens such content bounds to the view's size by the pivot, so
            // hidden is 0 there and nothing moves.
            float hidden = content.size[axis] - view.size[axis];
            float targetMin = view.min[axis] - value * hidden;
            Vector2 offset = Vector2.zero;
            offset[axis] = targetMin - content.min[axis];
            if (Mathf.Abs(offset[axis]) <= 0.01f) return;
            MoveContent(offset);
            m_Velocity[axis] = 0f;
        }

        /// <summary>Moves the content by an offset given in the viewport's local space.</summary>
        void MoveContent(Vector2 viewOffset)
        {
            Vector3 world = viewRect.TransformVector(new Vector3(viewOffset.x, viewOffset.y, 0f));
            Vector3 local = m_Content.parent != null ? m_Content.parent.InverseTransformVector(world) : world;
            m_Content.localPosition += local;
        }

        /// <summary>How far the content must move (viewport space) to cover the viewport again.</summary>
        Vector2 ClampOffset()
        {
            if (m_MovementType == MovementType.Unrestricted) return Vector2.zero;
            Rect view = ViewBounds(), content = ContentBounds();
            Vector2 offset = Vector2.zero;
            for (int axis = 0; axis < 2; axis++)
            {
                if (axis == 0 ? !m_Horizontal : !m_Vertical) continue;
                float cMin = content.min[axis], cMax = content.max[axis], vMin = view.min[axis], vMax = view.max[axis];
                if (content.size[axis] <= view.size[axis])
                {
                    // Smaller than the view: it stays where its pivot puts it, inside the view.
                    if (cMin < vMin) offset[axis] = vMin - cMin;
                    else if (cMax > vMax) offset[axis] = vMax - cMax;
                }
                else if (cMin > vMin) offset[axis] = vMin - cMin;
                else if (cMax < vMax) offset[axis] = vMax - cMax;
            }
            return offset;
        }

        // ---- dragging and the wheel ----

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            m_Velocity = Vector2.zero;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) return;
            // Unity starts the drag even when this conversion fails, from a start point of zero;
            // here a failed conversion means no drag begins, and OnDrag then ignores the gesture.
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out m_PointerStartLocal)) return;
            m_ContentStartPosition = m_Content.localPosition;
            m_Dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) return;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out Vector2 local)) return;
            Vector2 pointerDelta = local - m_PointerStartLocal;
            if (!m_Horizontal) pointerDelta.x = 0f;
            if (!m_Vertical) pointerDelta.y = 0f;
            m_Content.localPosition = m_ContentStartPosition;
            MoveContent(pointerDelta);
            MoveContent(ClampOffset());
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            m_Dragging = false;
        }

        /// <summary>The wheel moves the content by scrollSensitivity per unit: up shows what is above; a list that
        /// scrolls one way only takes either wheel axis.</summary>
        public virtual void OnScroll(PointerEventData data)
        {
            if (!IsActive() || m_Content == null) return;
            Vector2 delta = data.scrollDelta;
            delta.y *= -1f;
            if (m_Vertical && !m_Horizontal)
            {
                if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y)) delta.y = delta.x;
                delta.x = 0f;
            }
            if (m_Horizontal && !m_Vertical)
            {
                if (Mathf.Abs(delta.y) > Mathf.Abs(delta.x)) delta.x = delta.y;
                delta.y = 0f;
            }
            // Unity keeps any disabled axis fixed when it applies a move; here only the
            // single-axis cases above zero an axis, so with both axes off the wheel still moves
            // the content on both.
            MoveContent(delta * m_ScrollSensitivity);
            MoveContent(ClampOffset());
        }

        // ---- change notification ----

        protected override void OnEnable()
        {
            base.OnEnable();
            m_HasPrev = false;
        }

        protected override void OnDisable()
        {
            m_Dragging = false;
            m_Velocity = Vector2.zero;
            base.OnDisable();
        }

        protected virtual void LateUpdate()
        {
            if (m_Content == null) return;
            Rect bounds = ContentBounds();
            if (m_HasPrev && !Same(bounds, m_PrevContentBounds)) m_OnValueChanged.Invoke(normalizedPosition);
            m_PrevContentBounds = bounds;
            m_HasPrev = true;
        }

        static bool Same(Rect a, Rect b)
        {
            return Mathf.Abs(a.x - b.x) < 1e-4f && Mathf.Abs(a.y - b.y) < 1e-4f && Mathf.Abs(a.width - b.width) < 1e-4f && Mathf.Abs(a.height - b.height) < 1e-4f;
        }
    }
}
