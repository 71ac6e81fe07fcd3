// Stand-in for UnityEngine.TextCore.LowLevel: src only imports the namespace (a `using`) and calls nothing in it,
// so this internal marker is all there is; it makes the namespace exist.
namespace UnityEngine.TextCore.LowLevel
{
    internal static class NamespaceMarker { }
}
