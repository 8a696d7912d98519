// Stand-in for Unity (UnityEngine.Sprite): an image asset, only its name.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
