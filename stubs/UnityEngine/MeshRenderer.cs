// Stand-in for Unity (UnityEngine.MeshRenderer).
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
