// Stand-in for Unity (UnityEngine.SceneManagement.Scene): the scene the host plays.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Even a default Scene means the host's here, unlike Unity.
    /// </summary>
    public struct Scene
    {
        public string name => Host.SceneName;

        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in Host.AllGameObjects())
                if (go.transform.parent == null)
                    roots.Add(go);
            return roots.ToArray();
        }
    }
}
