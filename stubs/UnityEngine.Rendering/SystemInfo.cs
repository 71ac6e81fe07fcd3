// Stand-in for UnityEngine.SystemInfo: what the device supports; the stand-in renderer answers async readbacks
// (see AsyncGPUReadback), so it reports that it supports them.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static bool supportsAsyncGPUReadback { get { return true; } }
    }
}
