// Stand-in for UnityEngine.UI.LayoutGroup and GridLayoutGroup: a layout group arranges its active children in
// order after the frame's LateUpdate when they or its settings changed, and at LayoutRebuilder's forced rebuild.
// The grid sizes each child to the cell and places it by start corner, start axis, constraint, spacing and child
// alignment, as Unity does (no padding here).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

        [NonSerialized] List<RectTransform> m_Arranged;
        [NonSerialized] Vector2 m_ArrangedSize;

        public TextAnchor childAlignment { get { return m_ChildAlignment; } set { m_ChildAlignment = value; SetDirty(); } }

        protected RectTransform rectTransform { get { return (RectTransform)transform; } }

        protected void SetDirty() { m_Arranged = null; }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetDirty();
        }

        protected virtual void LateUpdate()
        {
            List<RectTransform> children = ActiveChildren();
            // Only a change of sizeDelta, of the child list or of a setting starts a rebuild here.
            // Unity also rebuilds when the rect resizes through its anchors, so a stretched grid
            // whose parent changes size keeps its old arrangement until something else dirties it.
            if (m_Arranged == null || m_ArrangedSize != rectTransform.sizeDelta || !children.SequenceEqual(m_Arranged)) Rebuild(children);
        }

        /// <summary>Arranges the active children now.</summary>
        internal void Rebuild() { Rebuild(ActiveChildren()); }

        void Rebuild(List<RectTransform> children)
        {
            m_Arranged = children;
            m_ArrangedSize = rectTransform.sizeDelta;
            Arrange(children);
        }

        List<RectTransform> ActiveChildren()
        {
            // Children are taken by their own active flag alone; Unity also leaves out children
            // whose layout element sets ignoreLayout, and this includes them.
            return transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).OfType<RectTransform>().ToList();
        }

        protected abstract void Arrange(List<RectTransform> children);

        /// <summary>Where a block of this size starts on an axis (from the left, or down from the top) by the
        /// child alignment.</summary>
        protected float StartOffset(int axis, float required)
        {
            float surplus = rectTransform.rect.size[axis] - required;
            float alignment = axis == 0 ? (int)m_ChildAlignment % 3 * 0.5f : (int)m_ChildAlignment / 3 * 0.5f;
            return surplus * alignment;
        }

        /// <summary>Places a child on an axis at a distance from the left (x) or the top (y) of this rect, with a
        /// size when one is given.</summary>
        protected void SetChildAlongAxis(RectTransform child, int axis, float pos, float size = -1f)
        {
            // Unity pins each child's anchors to the top-left corner and scales the offset by the
            // child's scale. This keeps the child's anchors and ignores its scale, so sizeDelta
            // equals the cell size only for children whose anchors meet at one point.
            Vector2 sizeDelta = child.sizeDelta;
            if (size >= 0f) { sizeDelta[axis] = size; child.sizeDelta = sizeDelta; }
            else size = sizeDelta[axis];
            Rect r = rectTransform.rect;
            Vector3 p = child.localPosition;
            if (axis == 0) p.x = r.xMin + pos + size * child.pivot.x;
            else p.y = r.yMax - pos - size * (1f - child.pivot.y);
            child.localPosition = p;
        }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Corner { UpperLeft, UpperRight, LowerLeft, LowerRight }
        public enum Axis { Horizontal, Vertical }
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

        [SerializeField] Corner m_StartCorner = Corner.UpperLeft;
        [SerializeField] Axis m_StartAxis = Axis.Horizontal;
        [SerializeField] Vector2 m_CellSize = new Vector2(100f, 100f);
        [SerializeField] Vector2 m_Spacing = Vector2.zero;
        [SerializeField] Constraint m_Constraint = Constraint.Flexible;
        [SerializeField] int m_ConstraintCount = 2;

        public Corner startCorner { get { return m_StartCorner; } set { m_StartCorner = value; SetDirty(); } }
        public Axis startAxis { get { return m_StartAxis; } set { m_StartAxis = value; SetDirty(); } }
        public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; SetDirty(); } }
        public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; SetDirty(); } }
        public Constraint constraint { get { return m_Constraint; } set { m_Constraint = value; SetDirty(); } }
        public int constraintCount { get { return m_ConstraintCount; } set { m_ConstraintCount = Mathf.Max(1, value); SetDirty(); } }

        protected override void Arrange(List<RectTransform> children)
        {
            int n = children.Count;
            Vector2 size = rectTransform.rect.size;
            int cellCountX, cellCountY;
            if (m_Constraint == Constraint.FixedColumnCount)
            {
                cellCountX = m_ConstraintCount;
                cellCountY = Mathf.Max(1, Mathf.CeilToInt(n / (float)cellCountX));
            }
            else if (m_Constraint == Constraint.FixedRowCount)
            {
                cellCountY = m_ConstraintCount;
                cellCountX = Mathf.Max(1, Mathf.CeilToInt(n / (float)cellCountY));
            }
            else
            {
                cellCountX = m_CellSize.x + m_Spacing.x <= 0f ? int.MaxValue : Mathf.Max(1, Mathf.FloorToInt((size.x + m_Spacing.x + 0.001f) / (m_CellSize.x + m_Spacing.x)));
                cellCountY = m_CellSize.y + m_Spacing.y <= 0f ? int.MaxValue : Mathf.Max(1, Mathf.FloorToInt((size.y + m_Spacing.y + 0.001f) / (m_CellSize.y + m_Spacing.y)));
            }

            int cornerX = (int)m_StartCorner % 2, cornerY = (int)m_StartCorner / 2;
            int cellsPerMainAxis, actualX, actualY;
            if (m_StartAxis == Axis.Horizontal)
            {
                cellsPerMainAxis = cellCountX;
                actualX = Mathf.Clamp(cellCountX, 1, n);
                actualY = Mathf.Clamp(cellCountY, 1, Mathf.CeilToInt(n / (float)cellsPerMainAxis));
            }
            else
            {
                cellsPerMainAxis = cellCountY;
                actualY = Mathf.Clamp(cellCountY, 1, n);
                actualX = Mathf.Clamp(cellCountX, 1, Mathf.CeilToInt(n / (float)cellsPerMainAxis));
            }

            Vector2 required = new Vector2(actualX * m_CellSize.x + (actualX - 1) * m_Spacing.x, actualY * m_CellSize.y + (actualY - 1) * m_Spacing.y);
            Vector2 start = new Vector2(StartOffset(0, required.x), StartOffset(1, required.y));
            for (int i = 0; i < n; i++)
            {
                int x = m_StartAxis == Axis.Horizontal ? i % cellsPerMainAxis : i / cellsPerMainAxis;
                int y = m_StartAxis == Axis.Horizontal ? i / cellsPerMainAxis : i % cellsPerMainAxis;
                if (cornerX == 1) x = actualX - 1 - x;
                if (cornerY == 1) y = actualY - 1 - y;
                SetChildAlongAxis(children[i], 0, start.x + (m_CellSize.x + m_Spacing.x) * x, m_CellSize.x);
                SetChildAlongAxis(children[i], 1, start.y + (m_CellSize.y + m_Spacing.y) * y, m_CellSize.y);
            }
        }
    }
}
