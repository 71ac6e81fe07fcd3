// Stand-in for UnityEngine.UI.LayoutRebuilder: there is no automatic layout here (layout groups and fitters only
// hold their values), so a forced rebuild has nothing to arrange; it still requires a rect, as Unity does.
using System;

namespace UnityEngine.UI
{
    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot == null) throw new ArgumentNullException(nameof(layoutRoot));
        }

        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }
}
