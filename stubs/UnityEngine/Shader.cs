// Stand-in for Unity (UnityEngine.Shader): only its name.
namespace UnityEngine
{
    public class Shader : Object
    {
        private Shader(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// This stub always returns a shader, whatever the name; Unity returns null when no shader
        /// of that name is found.
        /// </summary>
        public static Shader Find(string name) => new Shader(name);
    }
}
