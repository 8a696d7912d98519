// Stand-in for TextMeshPro (TMPro.TextMeshProUGUI): a UI text.
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
