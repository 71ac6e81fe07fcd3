// Stand-in for UnityEngine.UI.HorizontalOrVerticalLayoutGroup: places the active children in order along its axis,
// spacing apart, the row aligned in the rect by child alignment and each child across the axis likewise. The
// children keep their own sizes (as with Control Child Size and Child Force Expand off; no padding here).
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] protected float m_Spacing;

        public float spacing { get { return m_Spacing; } set { m_Spacing = value; SetDirty(); } }

        protected void Arrange(List<RectTransform> children, int axis)
        {
            float required = 0f;
            foreach (RectTransform child in children) required += child.sizeDelta[axis];
            required += m_Spacing * Mathf.Max(0, children.Count - 1);
            float pos = StartOffset(axis, required);
            foreach (RectTransform child in children)
            {
                SetChildAlongAxis(child, axis, pos);
                SetChildAlongAxis(child, 1 - axis, StartOffset(1 - axis, child.sizeDelta[1 - axis]));
                pos += child.sizeDelta[axis] + m_Spacing;
            }
        }
    }
}
