// Stand-in for Zenject (Zenject.MonoInstaller): a MonoBehaviour that binds into the container of the
// SceneContext that runs it.
using UnityEngine;

namespace Zenject
{
    public class MonoInstaller : MonoBehaviour
    {
        [Inject]
        protected DiContainer Container { get; private set; }

        public virtual void InstallBindings()
        {
        }
    }
}
