// Stand-in for Zenject (Zenject.SceneContext): Run() makes the scene's container; one installer after the
// other, in list order, is injected then installs its bindings; then every MonoBehaviour that the scene
// held when Run() was called is injected, and the NonLazy bindings are made. What is made later is injected
// through Container.
using System.Collections.Generic;
using ModestTree;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Zenject
{
    public class SceneContext : MonoBehaviour
    {
        public List<MonoInstaller> Installers { get; } = new List<MonoInstaller>();

        public DiContainer Container { get; private set; }

        public void Run()
        {
            Assert.That(Container == null, "The scene context has already run");
            List<MonoBehaviour> scene = new List<MonoBehaviour>();
            foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
            {
                scene.AddRange(root.GetComponentsInChildren<MonoBehaviour>(true));
            }
            Container = new DiContainer();
            foreach (MonoInstaller installer in Installers)
            {
                Container.Inject(installer);
                installer.InstallBindings();
            }
            foreach (MonoBehaviour behaviour in scene)
            {
                if (!(behaviour is MonoInstaller) && behaviour)
                {
                    Container.Inject(behaviour);
                }
            }
            Container.ResolveNonLazy();
        }
    }
}
