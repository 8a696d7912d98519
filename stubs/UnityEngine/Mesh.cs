// Stand-in for Unity (UnityEngine.Mesh): only its bounds.
namespace UnityEngine
{
    public class Mesh : Object
    {
        public Bounds bounds { get; set; }
    }
}
