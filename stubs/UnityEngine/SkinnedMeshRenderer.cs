// Stand-in for Unity (UnityEngine.SkinnedMeshRenderer).
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
    }
}
