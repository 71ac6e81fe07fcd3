// Stand-in for UnityEngine.UI.LayoutRebuilder: a forced rebuild arranges the active layout groups on the rect and
// under it now, outer ones first; it requires a rect, as Unity does. (Groups rebuild by themselves on a change.)
using System;

namespace UnityEngine.UI
{
    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot == null) throw new ArgumentNullException(nameof(layoutRoot));
            foreach (LayoutGroup group in layoutRoot.GetComponentsInChildren<LayoutGroup>())
                if (group.isActiveAndEnabled) group.Rebuild();
        }

        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }
}
