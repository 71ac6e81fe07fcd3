// Stand-in for UnityEngine.Renderer: the base of the drawing components (drawing itself is not done; the state is
// kept): enabled, sorting, materials, bounds.
namespace UnityEngine
{
    public class Renderer : Component
    {
        bool m_Enabled = true;
        Material m_SharedMaterial;
        [System.NonSerialized] Material m_Instance;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public int sortingOrder { get; set; }

        public Material sharedMaterial { get { return m_SharedMaterial; } set { m_SharedMaterial = value; m_Instance = null; } }
        /// <summary>This renderer's own copy of its material, made on first use, as in Unity.</summary>
        public Material material
        {
            get
            {
                if (m_Instance == null && m_SharedMaterial != null)
                {
                    m_Instance = new Material(m_SharedMaterial);
                    m_Instance.name = m_SharedMaterial.name + " (Instance)";
                    m_SharedMaterial = m_Instance;
                }
                return m_Instance;
            }
            set { sharedMaterial = value; }
        }

        /// <summary>The world box the renderer covers (here: around the transform's position).</summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }
}
