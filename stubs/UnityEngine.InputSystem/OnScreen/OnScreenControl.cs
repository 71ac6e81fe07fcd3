// Stand-in for UnityEngine.InputSystem.OnScreen.OnScreenControl. src only imports the namespace (no on-screen
// controls are used), so this base is a holder.
namespace UnityEngine.InputSystem.OnScreen
{
    public abstract class OnScreenControl : MonoBehaviour
    {
    }
}
