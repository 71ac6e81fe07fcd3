// Stand-in for Unity.VisualScripting. src only imports the namespace (Unity adds the using by itself) and uses
// none of it; a namespace exists in an assembly only through a type, so this asset type is its placeholder.
namespace Unity.VisualScripting
{
    public class ScriptGraphAsset : UnityEngine.ScriptableObject
    {
    }
}
