// Stand-in for Unity (UnityEngine.Shader): only its name.
namespace UnityEngine
{
    public class Shader : Object
    {
        public Shader(string name)
        {
            this.name = name;
        }
    }
}
