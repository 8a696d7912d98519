// Stand-in for Unity UI (UnityEngine.UI.Slider): holds its value within its range.
namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        private float _value;

        public float minValue { get; set; }

        public float maxValue { get; set; } = 1f;

        public float value
        {
            get => _value;
            set => _value = Mathf.Clamp(value, minValue, maxValue);
        }
    }
}
