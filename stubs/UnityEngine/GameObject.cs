// Stand-in for Unity (UnityEngine.GameObject): a scene object with a transform and components.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> ComponentList = new List<Component>();
        private bool _activeSelf = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            tag = "Untagged";
            Transform t = new Transform();
            t._gameObject = this;
            t.name = name;
            ComponentList.Add(t);
            Host.Register(this);
        }

        public Transform transform => (Transform)ComponentList[0];

        public GameObject gameObject => this;

        public string tag { get; set; }

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy => _activeSelf && !_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
                return;
            bool wasActive = activeInHierarchy;
            _activeSelf = value;
            if (wasActive != activeInHierarchy)
                Host.ActivationChanged(this, !wasActive);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component._gameObject = this;
            ComponentList.Add(component);
            Host.Added(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in ComponentList)
                if (c is T t && c)
                    return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in ComponentList)
                if (type.IsInstanceOfType(c) && c)
                    return c;
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in ComponentList)
                if (c is T t && c)
                    found.Add(t);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            CollectInChildren(found, includeInactive);
            return found.ToArray();
        }

        private void CollectInChildren<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
                return;
            found.AddRange(GetComponents<T>());
            foreach (Transform child in transform)
                child.gameObject.CollectInChildren(found, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default;
        }

        /// <summary>
        /// Matches the whole name only; Unity's Find also takes a path, such as a parent and a
        /// child name joined by a slash.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Host.AllGameObjects())
                if (go.name == name && go.activeInHierarchy)
                    return go;
            return null;
        }

        internal void RemoveComponent(Component component)
        {
            if (component is MonoBehaviour mb)
                Host.Destroying(mb);
            component._destroyed = true;
            ComponentList.Remove(component);
        }

        internal void DestroyHierarchy()
        {
            foreach (Transform child in new List<Transform>(transform.Children))
                child.gameObject.DestroyHierarchy();
            foreach (Component c in ComponentList.ToArray())
                if (c is MonoBehaviour mb)
                    Host.Destroying(mb);
            foreach (Component c in ComponentList)
                c._destroyed = true;
            _destroyed = true;
            if (transform.parent != null)
                transform.parent.Children.Remove(transform);
            Host.Unregister(this);
        }

        // Copies the hierarchy and its components' fields; references into the copied hierarchy are remapped.
        internal static GameObject Clone(GameObject source, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> copies = new List<Component>();
            GameObject copy = CloneNode(source, parent, map, copies);
            copy.name = source.name + "(Clone)";
            foreach (Component c in copies)
                Remap(c, map);
            Host.Instantiated(copy);
            return copy;
        }

        private static readonly MethodInfo _memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        private static GameObject CloneNode(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> copies)
        {
            GameObject go = new GameObject(source.name);
            go._activeSelf = source._activeSelf;
            go.tag = source.tag;
            map[source] = go;
            go.transform.SetParent(parent, false);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            map[source.transform] = go.transform;
            foreach (Component c in source.ComponentList)
            {
                if (c is Transform)
                    continue;
                // Copies every field, serialized or not, and leaves lists and other non-Object
                // references shared with the source; Unity's Instantiate copies serialized fields
                // only and gives the copy its own lists.
                Component clone = (Component)_memberwiseClone.Invoke(c, null);
                clone._gameObject = go;
                if (clone is MonoBehaviour mb)
                {
                    mb._awoken = false;
                    mb._started = false;
                }
                go.ComponentList.Add(clone);
                map[c] = clone;
                copies.Add(clone);
            }
            foreach (Transform child in source.transform.Children)
                CloneNode(child.gameObject, go.transform, map, copies);
            return go;
        }

        private static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type type = c.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only fields holding an Object or an array of them are remapped, so a List of
                    // Objects still points into the source hierarchy, unlike Unity.
                    object value = field.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out Object mapped))
                        field.SetValue(c, mapped);
                    else if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
                    {
                        Array copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m))
                                copy.SetValue(m, i);
                        field.SetValue(c, copy);
                    }
                }
            }
        }
    }
}
