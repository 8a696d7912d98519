// Stand-in for Unity UI (UnityEngine.UI.Slider): holds its value within its default range, 0 to 1.
namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        private float _value;

        public float value
        {
            get => _value;
            set => _value = Mathf.Clamp01(value);
        }
    }
}
