// Stand-in for Unity (UnityEngine.Material): keeps its shader, colour and the values set on it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : string.Empty;
        }

        public Shader shader { get; set; }

        public Color color { get; set; } = Color.white;

        public void SetFloat(string propertyName, float value) => _floats[propertyName] = value;

        public float GetFloat(string propertyName) => _floats.TryGetValue(propertyName, out float value) ? value : 0f;
    }
}
