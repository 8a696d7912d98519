// Stand-in for Unity (UnityEngine.Collider): its world bounds drive the host's trigger events.
namespace UnityEngine
{
    public class Collider : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set => _enabled = value;
        }

        public bool isTrigger { get; set; }

        public PhysicMaterial sharedMaterial { get; set; }

        public PhysicMaterial material
        {
            get => sharedMaterial;
            set => sharedMaterial = value;
        }

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }
}
