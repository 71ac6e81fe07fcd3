// Stand-in for Coffee.UIExtensions.UIParticle. src only imports the namespace (no UI particles are driven from
// code), so this component is a holder.
namespace Coffee.UIExtensions
{
    public class UIParticle : UnityEngine.MonoBehaviour
    {
    }
}
