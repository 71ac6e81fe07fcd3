// Stand-in for TMPro.TextMeshProUGUI: TextMeshPro text on a UI canvas (everything is in TMP_Text).
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
