// Stand-in for the UnityEngine.UI.Extensions library: src only imports the namespace (a `using`) and calls nothing
// in it, so this internal marker is all there is; it makes the namespace exist.
namespace UnityEngine.UI.Extensions
{
    internal static class NamespaceMarker { }
}
