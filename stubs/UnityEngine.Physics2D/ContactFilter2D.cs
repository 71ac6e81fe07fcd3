// Stand-in for UnityEngine.ContactFilter2D: which colliders a query takes (triggers or not, by layer).
namespace UnityEngine
{
    public struct ContactFilter2D
    {
        public bool useTriggers;
        public bool useLayerMask;
        public LayerMask layerMask;

        /// <summary>A filter that takes every collider, triggers too.</summary>
        public static ContactFilter2D noFilter { get { return new ContactFilter2D().NoFilter(); } }

        public ContactFilter2D NoFilter()
        {
            useTriggers = true;
            useLayerMask = false;
            layerMask = -1;
            return this;
        }

        public void SetLayerMask(LayerMask mask) { layerMask = mask; useLayerMask = true; }

        internal bool Takes(Collider2D c)
        {
            if (c.isTrigger && !useTriggers) return false;
            return !useLayerMask || (layerMask.value & (1 << c.gameObject.layer)) != 0;
        }
    }
}
