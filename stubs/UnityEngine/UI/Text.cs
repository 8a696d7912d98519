// Stand-in for Unity UI (UnityEngine.UI.Text): holds what is set.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text { get; set; } = string.Empty;
    }
}
