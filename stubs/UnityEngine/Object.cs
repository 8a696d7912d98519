// Stand-in for Unity (UnityEngine.Object): the base of every scene object; false once destroyed.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;

        private string _name;

        public string name
        {
            get => this is Component c && c._gameObject != null ? c._gameObject.name : _name;
            set
            {
                if (this is Component c && c._gameObject != null)
                    c._gameObject.name = value;
                else
                    _name = value;
            }
        }

        public static implicit operator bool(Object exists)
        {
            return !ReferenceEquals(exists, null) && !exists._destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = !x;
            bool yNull = !y;
            if (xNull || yNull)
                return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && !this;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Gives just the name, unlike Unity, which adds the type in parentheses.
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// Unity defers destruction to the frame's end; here an Object that is neither GameObject
        /// nor Component tests false right after this call.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!obj)
                return;
            if (obj is GameObject go)
                go.DestroyHierarchy();
            else if (obj is Component component)
                component.gameObject.RemoveComponent(component);
            else
                obj._destroyed = true;
        }

        public static void Destroy(Object obj, float t)
        {
            if (t <= 0f)
                Destroy(obj);
            else
                Host.Schedule(t, () => Destroy(obj));
        }

        public static T FindAnyObjectByType<T>() where T : Object
        {
            T[] found = FindObjectsByType<T>(FindObjectsSortMode.None);
            return found.Length > 0 ? found[0] : null;
        }

        public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Host.AllGameObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (go is T t)
                    found.Add(t);
                foreach (Component c in go.ComponentList)
                    if (c is T tc)
                        found.Add(tc);
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // Any Object other than a GameObject or Component, such as a Material, throws
            // InvalidCastException here; Unity clones it.
            GameObject source = original is Component c ? c.gameObject : (GameObject)(Object)original;
            GameObject copy = GameObject.Clone(source, parent);
            if (original is GameObject)
                return (T)(Object)copy;
            int index = source.ComponentList.IndexOf((Component)(Object)original);
            return (T)(Object)copy.ComponentList[index];
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original, null);
            Transform t = copy is Component c ? c.transform : ((GameObject)(Object)copy).transform;
            t.SetPositionAndRotation(position, rotation);
            return copy;
        }
    }

    public enum FindObjectsSortMode
    {
        None
    }
}
