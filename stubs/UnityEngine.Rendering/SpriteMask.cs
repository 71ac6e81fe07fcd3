// Stand-in for UnityEngine.SpriteMask: the sprite whose shape would mask other sprites (state only).
namespace UnityEngine
{
    public class SpriteMask : Renderer
    {
        public Sprite sprite { get; set; }
    }
}
