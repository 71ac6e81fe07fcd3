// Stand-in for UnityEngine.EventSystems.RaycastResult: one hit of a raycaster (see BaseRaycaster for what each
// field means and how EventSystem.RaycastAll orders the hits).
namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        GameObject m_GameObject;

        /// <summary>The object hit.</summary>
        public GameObject gameObject { get { return m_GameObject; } set { m_GameObject = value; } }
        /// <summary>The raycaster that found the hit.</summary>
        public BaseRaycaster module;
        /// <summary>Distance from the camera along the view direction (0 for screen-overlay UI); smaller first.</summary>
        public float distance;
        /// <summary>The hit's place in the raycaster's own list.</summary>
        public float index;
        /// <summary>Drawing order within a sorting order: higher is drawn later, so it is in front.</summary>
        public int depth;
        /// <summary>The sorting layer's order value (0 for the Default layer): higher is in front.</summary>
        public int sortingLayer;
        /// <summary>The order within the sorting layer: higher is in front.</summary>
        public int sortingOrder;
        public Vector3 worldPosition;
        public Vector3 worldNormal;
        public Vector2 screenPosition;
        public int displayIndex;

        public bool isValid { get { return module != null && gameObject != null; } }

        public void Clear() { this = default(RaycastResult); }

        public override string ToString()
        {
            if (!isValid) return "";
            return "Name: " + gameObject + "\nmodule: " + module + "\ndistance: " + distance + "\nindex: " + index +
                   "\ndepth: " + depth + "\nworldPosition: " + worldPosition + "\nscreenPosition: " + screenPosition +
                   "\nsortingLayer: " + sortingLayer + "\nsortingOrder: " + sortingOrder;
        }
    }
}
