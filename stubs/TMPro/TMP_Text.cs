// Stand-in for TextMeshPro (TMPro.TMP_Text): holds what is set.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text { get; set; } = string.Empty;
    }
}
