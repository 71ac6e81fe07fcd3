// Stand-in for UnityEngine.Collision2D: what OnCollisionEnter2D/Exit2D is told about the other side of a contact.
namespace UnityEngine
{
    public class Collision2D
    {
        /// <summary>The other collider.</summary>
        public Collider2D collider { get; internal set; }
        /// <summary>The receiving side's own collider.</summary>
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }
        public Rigidbody2D otherRigidbody { get; internal set; }
        /// <summary>The other side's body object, or its collider's object when it has no body.</summary>
        public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
        public Transform transform { get { return gameObject.transform; } }
    }
}
