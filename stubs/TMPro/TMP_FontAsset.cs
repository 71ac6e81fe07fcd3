// Stand-in for TMPro.TMP_FontAsset: a placeholder font asset (a name); text is measured with fixed metrics
// (see TMP_Text), not from glyphs.
using UnityEngine;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject
    {
    }
}
