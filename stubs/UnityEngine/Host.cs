// Stand-in for the Unity player (not a UnityEngine type): owns the scene and plays frames for the example
// program and the tests: Awake/OnEnable on adding, Start before the first update, FixedUpdate at
// Time.fixedDeltaTime, Update, coroutines and Invoke, LateUpdate, OnDestroy; trigger enter on overlapping bounds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        private static List<GameObject> _objects = new List<GameObject>();
        private static List<Coroutine> _coroutines = new List<Coroutine>();
        private static List<(float at, Action action, object owner)> _scheduled = new List<(float, Action, object)>();
        private static HashSet<(Collider, Collider)> _overlapping = new HashSet<(Collider, Collider)>();

        public static string SceneName { get; private set; } = "test_scene";

        // Frame length of the player loop; fixed steps run at Time.fixedDeltaTime.
        public static float FrameTime { get; set; } = 0.02f;

        public static void LoadScene(string sceneName)
        {
            // Old objects are destroyed and the new scene begins at once; Unity's LoadScene
            // finishes loading in the next frame.
            foreach (GameObject go in _objects.ToArray())
                if (go && go.transform.parent == null)
                    Object.Destroy(go);
            _objects = new List<GameObject>();
            _coroutines = new List<Coroutine>();
            _scheduled = new List<(float, Action, object)>();
            _overlapping = new HashSet<(Collider, Collider)>();
            SceneName = sceneName;
            // Time, frame count and fixed step go back to their start values here; in Unity a
            // scene load leaves Time.time, Time.frameCount and Time.fixedDeltaTime as they were.
            Time.time = 0f;
            Time.fixedTime = 0f;
            Time.deltaTime = 0f;
            Time.frameCount = 0;
            Time.fixedDeltaTime = 0.02f;
            Input.SetHeld(new KeyCode[0]);
            Input.SetHeld(new KeyCode[0]);
            Random.Reset();
        }

        public static void Frames(int count, params KeyCode[] held)
        {
            for (int i = 0; i < count; i++)
                Frame(held);
        }

        // Plays frames with these keys held for that much game time.
        public static void Play(float seconds, params KeyCode[] held)
        {
            Frames(Mathf.CeilToInt(seconds / FrameTime - 1e-3f), held);
        }

        public static void Frame(params KeyCode[] held)
        {
            Input.SetHeld(held);
            Time.frameCount++;
            RunStarts();
            float frameEnd = Time.time + FrameTime;
            while (Time.fixedTime + Time.fixedDeltaTime <= frameEnd + 1e-5f)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Time.time = Time.fixedTime;
                Time.deltaTime = Time.fixedDeltaTime;
                CallAll("FixedUpdate");
                CheckTriggers();
            }
            Time.time = frameEnd;
            Time.deltaTime = FrameTime;
            RunStarts();
            CallAll("Update");
            RunScheduled();
            foreach (Coroutine coroutine in _coroutines.ToArray())
                coroutine.Step();
            _coroutines.RemoveAll(c => c.Done);
            CallAll("LateUpdate");
        }

        internal static IEnumerable<GameObject> AllGameObjects() => _objects.ToArray();

        internal static void Register(GameObject go) => _objects.Add(go);

        internal static void Unregister(GameObject go) => _objects.Remove(go);

        internal static void Added(Component component)
        {
            if (component is MonoBehaviour mb && component.gameObject.activeInHierarchy)
                Awaken(mb);
        }

        internal static void Instantiated(GameObject root)
        {
            foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>())
                Awaken(mb);
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (active && mb.gameObject.activeInHierarchy)
                {
                    if (!mb._awoken)
                        Awaken(mb);
                    else if (mb.enabled)
                        Call(mb, "OnEnable");
                }
                else if (!active && mb._awoken && mb.enabled)
                {
                    Call(mb, "OnDisable");
                    StopCoroutines(mb);
                }
            }
        }

        internal static void Destroying(MonoBehaviour mb)
        {
            if (mb._destroyed)
                return;
            if (mb._awoken && mb.enabled && mb.gameObject.activeInHierarchy)
                Call(mb, "OnDisable");
            if (mb._awoken)
                Call(mb, "OnDestroy");
            StopCoroutines(mb);
            CancelScheduled(mb);
        }

        private static void Awaken(MonoBehaviour mb)
        {
            if (mb._awoken)
                return;
            mb._awoken = true;
            Call(mb, "Awake");
            if (mb.enabled && mb)
                Call(mb, "OnEnable");
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb._started || !mb._awoken || !mb.isActiveAndEnabled || !mb)
                    continue;
                mb._started = true;
                mb.BeforeStart();
                object result = Call(mb, "Start");
                if (result is IEnumerator routine)
                    StartCoroutine(mb, routine);
            }
        }

        private static void CallAll(string method)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb._started && mb && mb.isActiveAndEnabled)
                    Call(mb, method);
        }

        private static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in _objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.ComponentList.ToArray())
                        if (c is MonoBehaviour mb)
                            list.Add(mb);
            return list;
        }

        // Calls a message method by name on the most derived type that declares it, whatever its access.
        public static object Call(MonoBehaviour target, string method, params object[] args)
        {
            MethodInfo info = Find(target.GetType(), method, args.Length);
            if (info == null)
                return null;
            try
            {
                return info.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // The exception propagates to the caller, so inside Frame the rest of that frame's
                // calls are skipped; Unity logs an exception thrown from a message and goes on
                // with the other scripts.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                return null;
            }
        }

        private static MethodInfo Find(Type type, string method, int argCount)
        {
            if (_methods.TryGetValue((type, method + argCount), out MethodInfo found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name == method && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                    break;
            }
            _methods[(type, method + argCount)] = found;
            return found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(owner, routine);
            coroutine.Step();
            if (!coroutine.Done)
                _coroutines.Add(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in _coroutines)
                if (coroutine.Owner == (object)owner)
                    coroutine.Stop();
        }

        internal static void Schedule(float delay, Action action, object owner = null)
        {
            _scheduled.Add((Time.time + delay, action, owner));
        }

        internal static void CancelScheduled(object owner)
        {
            _scheduled.RemoveAll(s => s.owner == owner);
        }

        private static void RunScheduled()
        {
            List<(float at, Action action, object owner)> due = _scheduled.FindAll(s => s.at <= Time.time + 1e-5f);
            _scheduled.RemoveAll(s => s.at <= Time.time + 1e-5f);
            foreach ((float at, Action action, object owner) in due)
                action();
        }

        /// <summary>
        /// Tests axis-aligned bounds, needs no Rigidbody and reports only entering; Unity tests the
        /// collider shapes, needs a Rigidbody on one side of the pair and also sends stay and exit
        /// messages.
        /// </summary>
        private static void CheckTriggers()
        {
            List<Collider> colliders = new List<Collider>();
            foreach (GameObject go in _objects.ToArray())
                if (go.activeInHierarchy)
                    colliders.AddRange(go.GetComponents<Collider>());
            colliders.RemoveAll(c => !c.enabled);
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = 0; j < colliders.Count; j++)
                {
                    Collider trigger = colliders[i];
                    Collider other = colliders[j];
                    if (i == j || !trigger.isTrigger || trigger.gameObject == other.gameObject || !trigger.bounds.Intersects(other.bounds))
                        continue;
                    now.Add((trigger, other));
                    if (!_overlapping.Contains((trigger, other)))
                        foreach (MonoBehaviour mb in trigger.gameObject.GetComponents<MonoBehaviour>())
                            if (mb.isActiveAndEnabled)
                                Call(mb, "OnTriggerEnter", other);
                    if (!_overlapping.Contains((trigger, other)) && !other.isTrigger)
                        foreach (MonoBehaviour mb in other.gameObject.GetComponents<MonoBehaviour>())
                            if (mb.isActiveAndEnabled)
                                Call(mb, "OnTriggerEnter", trigger);
                }
            }
            _overlapping = now;
        }
    }
}
