// Stand-in for UnityEngine.EventSystems.UIBehaviour: the base of the UI components, with the lifecycle messages
// as protected virtual methods (the engine calls them by name; overrides must call base).
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }

        /// <summary>Whether the component is enabled on an active object.</summary>
        public virtual bool IsActive() { return isActiveAndEnabled; }
        public bool IsDestroyed() { return this == null; }
    }
}
