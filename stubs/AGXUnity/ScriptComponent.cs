// Stand-in for AGX Dynamics for Unity (AGXUnity.ScriptComponent): the base of AGX components; Initialize()
// runs once, from GetInitialized or right before Start; OnDestroy for the components' own teardown.
using UnityEngine;

namespace AGXUnity
{
    public class ScriptComponent : MonoBehaviour
    {
        private bool? _initialized;

        protected virtual bool Initialize() => true;

        public T GetInitialized<T>() where T : ScriptComponent
        {
            _initialized ??= Initialize();
            return _initialized.Value ? this as T : null;
        }

        public agxSDK.Simulation GetSimulation() => Simulation.Instance.Native;

        protected virtual void OnDestroy()
        {
        }

        internal override void BeforeStart()
        {
            GetInitialized<ScriptComponent>();
        }
    }
}
