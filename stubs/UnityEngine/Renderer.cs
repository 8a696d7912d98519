// Stand-in for Unity (UnityEngine.Renderer): draws nothing; keeps its materials and whether it is shown.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] _materials = new Material[0];

        public bool enabled { get; set; } = true;

        public Material material
        {
            // Returns the stored first material itself; Unity instead makes and returns a copy for
            // this renderer.
            get => _materials.Length > 0 ? _materials[0] : null;
            set => _materials = new[] { value };
        }

        public Material sharedMaterial
        {
            get => material;
            set => material = value;
        }

        public Material[] sharedMaterials
        {
            get => _materials;
            set => _materials = value;
        }

        public Material[] materials
        {
            get => _materials;
            set => _materials = value;
        }
    }
}
