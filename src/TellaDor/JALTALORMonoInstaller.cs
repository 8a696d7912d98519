/*
 * Binds each service interface to its implementation in the scene container. AsSingle gives one
 * shared instance per container, created on first resolve, except the deformable-terrain service,
 * which NonLazy builds during installation. Three services live as components on their own new
 * GameObjects.
 */
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using TellaDor.Services.Bus;
using TellaDor.Services.EnvironmentService;
using TellaDor.SimulatorModes;
using VehicleDynamics;
using Zenject;

namespace TellaDor
{
    // The framework's installer, beside the product's: the simulator mode and the TellaDor services, one binding a line.
    public class JALTALORMonoInstaller : MonoInstaller
    {
        // Simulation unless set before the scene starts.
        public static ISimulatorModes SimMode { get; set; } = new SimulatorMode(SimulatorMode.Kind.Simulation);

        public override void InstallBindings()
        {
            // Binds the current SimMode object as is, so changing SimMode after installation does
            // not reach the container.
            Container.Bind<ISimulatorModes>().FromInstance(SimMode).AsSingle();
            Container.Bind<ITelemetryService>().To<TelemetryService>().AsSingle();
            Container.Bind<ICoroutineService>().To<CoroutineService>().AsSingle();
            // FromNewComponentOnNewGameObject creates a fresh GameObject holding the component,
            // since these services need to be MonoBehaviours.
            Container.Bind<IGameObjectCreationService>().To<GameObjectCreationService>().FromNewComponentOnNewGameObject().AsSingle();
            Container.Bind<IContextService>().To<ContextService>().AsSingle();
            Container.Bind<IVehicleService>().To<VehicleService>().AsSingle();
            Container.Bind<IDataBusService>().To<DataBusService>().AsSingle();
            Container.Bind<IConfiguration>().To<SceneSettings>().AsSingle();
            Container.Bind<IEnvironmentService>().To<EnvironmentService>().AsSingle();
            Container.Bind<IPhysicEnvironmentService>().To<PhysicEnvironmentService>().AsSingle();
            // NonLazy makes it exist at startup even if nothing resolves it.
            Container.Bind<IDeformableTerrainsOperationsService>().To<DeformableTerrainsOperationsService>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.Bind<IInputService>().To<InputService>().FromNewComponentOnNewGameObject().AsSingle();
            Container.Bind<IGUIService>().To<GUIService>().AsSingle();
            Container.Bind<ITrafficService>().To<TrafficService>().AsSingle();
        }
    }
}
