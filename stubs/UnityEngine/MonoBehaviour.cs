// Stand-in for Unity (UnityEngine.MonoBehaviour): a scripted component; the player loop (Host) calls its
// Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable and OnDestroy by name.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _started;

        // Runs right before Start, even where the class has no Start (the stand-ins hook their own set-up here).
        internal virtual void BeforeStart()
        {
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public void Invoke(string methodName, float time)
        {
            Host.Schedule(time, () =>
            {
                if (this)
                    Host.Call(this, methodName);
            }, this);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Host.Call(this, methodName));
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Host.StopCoroutines(this);
        }
    }
}
