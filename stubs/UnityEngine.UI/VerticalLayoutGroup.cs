// Stand-in for UnityEngine.UI.VerticalLayoutGroup: its active children in a column, top to bottom.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected override void Arrange(List<RectTransform> children) { Arrange(children, 1); }
    }
}
