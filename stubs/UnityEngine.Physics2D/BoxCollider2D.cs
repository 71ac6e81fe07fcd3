// Stand-in for UnityEngine.BoxCollider2D: a box of size around offset, turned and scaled with the transform.
namespace UnityEngine
{
    public sealed class BoxCollider2D : Collider2D
    {
        Vector2 m_Size = Vector2.one;

        public Vector2 size { get { return m_Size; } set { m_Size = value; } }

        internal override Shape2D WorldShape() { return WorldBox(m_Size); }
    }
}
