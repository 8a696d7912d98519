// Stand-in for Unity UI (UnityEngine.UI.Image): keeps its sprite and fill.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite { get; set; }

        public float fillAmount { get; set; } = 1f;
    }
}
