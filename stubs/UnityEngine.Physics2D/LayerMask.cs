// Stand-in for UnityEngine.LayerMask: a bit mask of layers, and the layer names (Unity's built-in ones; the project's
// own layers, which live in the missing project settings, are named by the host with LayerMask.SetLayerName).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        static readonly string[] s_Names = new string[32];

        static LayerMask()
        {
            s_Names[0] = "Default"; s_Names[1] = "TransparentFX"; s_Names[2] = "Ignore Raycast"; s_Names[4] = "Water"; s_Names[5] = "UI";
        }

        int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }

        /// <summary>The layer's index, or -1 when no layer has that name.</summary>
        public static int NameToLayer(string layerName) { return layerName == null ? -1 : Array.IndexOf(s_Names, layerName); }
        public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? s_Names[layer] ?? "" : ""; }
        public static int GetMask(params string[] layerNames)
        {
            if (layerNames == null) throw new ArgumentNullException(nameof(layerNames));
            int mask = 0;
            foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }

        /// <summary>Stand-in hook (not Unity API): names a user layer (3, 6, 7 or 8..31), as the project's tag manager does.</summary>
        public static void SetLayerName(int layer, string name)
        {
            if (layer < 3 || layer > 31 || layer == 4 || layer == 5) throw new ArgumentOutOfRangeException(nameof(layer), "user layers are 3, 6, 7 and 8 to 31");
            s_Names[layer] = name;
        }
    }
}
