using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
    public interface IGameObjectCreationService
    {
        void RegisterEntity(string name, GameObject prefab);

        void GetEntity(string prefab, Action<GameObject> onLoaded);

        void NetCreate(GameObject prefab, Action<GameObject> onSpawned);
    }

    // Loads the prefabs registered under a name and spawns them in the scene. Registered prefabs are kept switched
    // off, as assets are; a spawned copy is injected and switched on, and called back once it has started.
    public class GameObjectCreationService : MonoBehaviour, IGameObjectCreationService
    {
        [Inject] private DiContainer _container;
        private readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();

        public void RegisterEntity(string name, GameObject prefab)
        {
            prefab.SetActive(false);
            _prefabs[name] = prefab;
        }

        public void GetEntity(string prefab, Action<GameObject> onLoaded)
        {
            if (!_prefabs.TryGetValue(prefab, out GameObject loaded))
            {
                Debug.LogError("GameObjectCreationService: no entity registered as " + prefab);
                return;
            }

            onLoaded(loaded);
        }

        public void NetCreate(GameObject prefab, Action<GameObject> onSpawned)
        {
            GameObject spawned = Instantiate(prefab);
            _container.InjectGameObject(spawned);
            spawned.SetActive(true);
            StartCoroutine(CallBackWhenStarted(spawned, onSpawned));
        }

        private IEnumerator CallBackWhenStarted(GameObject spawned, Action<GameObject> onSpawned)
        {
            yield return null;
            onSpawned(spawned);
        }
    }
}
