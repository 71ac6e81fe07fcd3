// Stand-in for Michsky.MUIP (Modern UI Pack). src only imports the namespace and uses none of its components, so
// ButtonManager here is a holder that gives the namespace a type.
namespace Michsky.MUIP
{
    public class ButtonManager : UnityEngine.MonoBehaviour
    {
    }
}
