/*
 * Gives vehicle components built on AGXUnity's ScriptComponent empty virtual lifecycle hooks, so a
 * subclass overrides only the hooks it needs; used as a container, it resolves only to itself.
 */
using AGXUnity;
using UnityEngine;

namespace VehicleDynamics.ComponentBasedModel
{
    public class AlgoryxBaseVehicleComponent : ScriptComponent, IVehicleComponent, IContainer
    {
        public virtual void Init()
        {
        }

        public virtual void Shutdown()
        {
        }

        public virtual void InjectDependencies( IContainer container )
        {

        }

        public virtual void InitWithDependencies()
        {

        }

        public virtual void OnUpdate()
        {
        }

        public virtual void OnFixedUpdate()
        {

        }

        public virtual void RefreshDependencies()
        {

        }

        public virtual void OnStartSpawn()
        {
        }

        public virtual void OnFinishSpawn()
        {

        }

        /// <summary>
        /// Returns this component cast to T, or null when it does not implement T.
        /// </summary>
        public virtual T GetVehicleComponent<T>() where T : class
        {
            return this as T;
        }

        /// <summary>
        /// Returns a one-element array when this implements T and an empty array otherwise, never
        /// null.
        /// </summary>
        public virtual T[] GetVehicleComponents<T>() where T : class
        {
            if ( this is T )
                return new T[] { this as T };

            return new T[] { };
        }
    }
}
