// Stand-in for UnityEngine.UI.HorizontalLayoutGroup: its active children in a row, left to right.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected override void Arrange(List<RectTransform> children) { Arrange(children, 0); }
    }
}
