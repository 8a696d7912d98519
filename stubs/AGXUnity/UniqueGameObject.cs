// Stand-in for AGX Dynamics for Unity (AGXUnity.UniqueGameObject<T>): a scene singleton, found or created
// on a new GameObject on first use (and again once its object is destroyed); HasInstance while it lives.
using UnityEngine;

namespace AGXUnity
{
    public class UniqueGameObject<T> : ScriptComponent where T : ScriptComponent
    {
        private static T _instance;

        public static bool HasInstance => _instance;

        public static T Instance
        {
            get
            {
                if (!_instance)
                    _instance = FindAnyObjectByType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>();
                return _instance;
            }
        }
    }
}
