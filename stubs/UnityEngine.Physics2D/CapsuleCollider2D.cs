// Stand-in for UnityEngine.CapsuleCollider2D: tested by its bounds (a box of size around offset).
namespace UnityEngine
{
    public enum CapsuleDirection2D { Vertical = 0, Horizontal = 1 }

    public sealed class CapsuleCollider2D : Collider2D
    {
        Vector2 m_Size = new Vector2(0.5f, 1f);

        public Vector2 size { get { return m_Size; } set { m_Size = value; } }
        public CapsuleDirection2D direction { get; set; }

        internal override Shape2D WorldShape() { return Shape2D.FromBox(WorldBox(m_Size).Box); }
    }
}
