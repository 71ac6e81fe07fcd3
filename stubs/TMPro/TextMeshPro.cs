// Stand-in for TMPro.TextMeshPro: TextMeshPro text in the world, on a sprite rather than a canvas (everything is in TMP_Text).
namespace TMPro
{
    public class TextMeshPro : TMP_Text
    {
    }
}
