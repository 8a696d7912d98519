// Stand-in for Unity UI (UnityEngine.UI.Graphic): draws nothing; keeps its colour.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }
}
