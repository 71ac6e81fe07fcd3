// Stand-in for Michsky.UI.Heat (Heat UI). src only imports the namespace and uses none of its components, so
// ButtonManager here is a holder that gives the namespace a type.
namespace Michsky.UI.Heat
{
    public class ButtonManager : UnityEngine.MonoBehaviour
    {
    }
}
