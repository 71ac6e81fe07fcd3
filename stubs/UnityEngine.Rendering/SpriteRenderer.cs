// Stand-in for UnityEngine.SpriteRenderer: the sprite, tint colour, flips and sorting it would draw with; bounds from
// the sprite's rect through the transform.
namespace UnityEngine
{
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }

        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return new Bounds(transform.position, Vector3.zero);
                Bounds local = sprite.bounds;
                Vector3 c = local.center, e = local.extents;
                if (flipX) c.x = -c.x;
                if (flipY) c.y = -c.y;
                Bounds b = new Bounds(transform.TransformPoint(c), Vector3.zero);
                for (int i = 0; i < 4; i++)
                    b.Encapsulate(transform.TransformPoint(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, 0f)));
                return b;
            }
        }
    }
}
