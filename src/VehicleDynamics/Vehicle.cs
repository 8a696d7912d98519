/*
 * On Start it hands itself and its VehicleBase to every child that relies on them. It then runs
 * Init, InjectDependencies and InitWithDependencies over the vehicle components as three separate
 * passes, so lookups through this container happen only after all components have run Init. Each
 * Update forwards to the components and then has the bus writers publish; FixedUpdate forwards as
 * well, and OnDestroy shuts the components down before disposing the writers. The lookup methods
 * search the hierarchy on each call and cache nothing.
 */
using TellaDor.Services.Bus;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics.Components;
using VehiclePhysics;
using Zenject;

namespace VehicleDynamics
{
    // The root of a machine: the container of its components (on it and its children) and the loop that runs
    // its vehicle components.
    public class Vehicle : MonoBehaviour, Components.IVehicle, IContainer
    {
        /// <summary>
        /// Empty until Start, so an Update, FixedUpdate or OnDestroy that arrives earlier loops
        /// over nothing.
        /// </summary>
        private IVehicleComponent[] _components = new IVehicleComponent[0];

        [Inject(Optional = true)]
        private IDataBusService _bus;

        private BusWriters _writers;

        public VehicleBase VehicleBase => GetComponentInChildren<VehicleBase>();

        public IWheels Wheels => GetComponentInChildren<IWheels>();

        public T GetInteriorComponent<T>() where T : class
        {
            return GetVehicleComponent<T>();
        }

        public T GetVehicleComponent<T>() where T : class
        {
            return GetComponentInChildren<T>();
        }

        public T[] GetVehicleComponents<T>() where T : class
        {
            return GetComponentsInChildren<T>();
        }

        #region Unity methods

        private void Start()
        {
            foreach (IVehicleReliant reliant in GetComponentsInChildren<IVehicleReliant>())
                reliant.SetVehicle(this);
            foreach (IVehiclePhysicsReliant reliant in GetComponentsInChildren<IVehiclePhysicsReliant>())
                reliant.SetVehiclePhysics(VehicleBase);
            // Collected once, so vehicle components added to the hierarchy later are never
            // initialised or updated.
            _components = GetComponentsInChildren<IVehicleComponent>();
            foreach (IVehicleComponent component in _components)
                component.Init();
            foreach (IVehicleComponent component in _components)
                component.InjectDependencies(this);
            foreach (IVehicleComponent component in _components)
                component.InitWithDependencies();
            // _bus is injected as optional and can still be null when it is passed here.
            _writers = new BusWriters(_bus, this);
        }

        private void Update()
        {
            foreach (IVehicleComponent component in _components)
                component.OnUpdate();
            _writers?.Write();
        }

        private void FixedUpdate()
        {
            foreach (IVehicleComponent component in _components)
                component.OnFixedUpdate();
        }

        private void OnDestroy()
        {
            foreach (IVehicleComponent component in _components)
                component.Shutdown();
            _writers?.Dispose();
        }

        #endregion
    }
}
