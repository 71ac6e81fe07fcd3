// Stand-in for UnityEngine.Sprites.DataUtility: where a sprite lies in its texture, in normalized coordinates.
namespace UnityEngine.Sprites
{
    public static class DataUtility
    {
        /// <summary>The sprite's outer rect in its texture as (xMin, yMin, xMax, yMax), each 0..1.</summary>
        public static Vector4 GetOuterUV(Sprite sprite)
        {
            if (sprite == null) throw new System.ArgumentNullException(nameof(sprite));
            Texture2D t = sprite.texture;
            Rect r = sprite.textureRect;
            return new Vector4(r.xMin / t.width, r.yMin / t.height, r.xMax / t.width, r.yMax / t.height);
        }
    }
}
