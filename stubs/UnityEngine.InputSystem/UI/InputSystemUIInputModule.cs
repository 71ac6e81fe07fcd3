// Stand-in for UnityEngine.InputSystem.UI.InputSystemUIInputModule. src only imports the namespace: the stand-in
// EventSystem takes the pointer from the legacy Input itself, so this module is a holder and does nothing.
namespace UnityEngine.InputSystem.UI
{
    public class InputSystemUIInputModule : MonoBehaviour
    {
    }
}
