// Stand-in for DG.Tweening (DOTween): src/ only imports the namespaces DG.Tweening, DG.Tweening.Core and
// DG.Tweening.Core.Easing and calls none of their members, so each namespace holds just its main type, empty.
namespace DG.Tweening
{
    /// <summary>DOTween's entry point; src/ starts no DOTween tweens (its tweens are LeanTween's).</summary>
    public static class DOTween { }
}

namespace DG.Tweening.Core
{
    /// <summary>DOTween's core settings; nothing in src/ reads them.</summary>
    public class DOTweenSettings { }
}

namespace DG.Tweening.Core.Easing
{
    /// <summary>DOTween's ease curves; nothing in src/ evaluates them.</summary>
    public static class EaseManager { }
}
