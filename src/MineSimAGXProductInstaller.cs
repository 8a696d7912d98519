/*
 * Zenject installer that registers this product's physics-simulation services: collision handling,
 * scene and dynamic objects, cargo tracking modules, network physics and a user-vehicle factory.
 * Each registration is a singleton bound to all interfaces of its class, so consumers resolve it
 * through those interfaces. Several are created by the container as components on new GameObjects.
 */
using System;
using TellaDor;
using TellaDor.Services;
using TellaDor.Services.Algoryx;
using TellaDor.Services.Algoryx.Plugins;
using TellaDor.Services.Orchestrator.Plugins.AlgorixPlugin;
using TellaDor.Vehicles;
using Tellador.DynamicObject.Services;
using VehicleFactory;
using Zenject;

public class MineSimAGXProductInstaller : ProductInstaller
{
    [Inject]
    private IContextService context;

    public override void InstallBindings()
    {
        InstallPlugins();
        InstallAlgoryxService();
        InstallDymanicObjectsService();
        InstallNetworkPhysicsManager();

        // The factory builds each vehicle from an int and a callback that receives the created
        // IUserVehicle.
        Container.BindIFactory<int, Action<IUserVehicle>, IUserVehicle>().FromFactory<AlgoryxUserVehicleFactory>();
    }

    private void InstallNetworkPhysicsManager()
    {
        Container.BindInterfacesTo<AlgoryxNetworkPhysicsManager>().FromNewComponentOnNewGameObject().AsSingle();
    }

    private void InstallAlgoryxService()
    {
        Container.BindInterfacesTo<AlgoryxCollisionsService>().AsSingle();
        Container.BindInterfacesTo<CargoCollisionPlugin>().AsSingle();
    }

    private void InstallDymanicObjectsService()
    {
        Container.BindInterfacesTo<SceneObjectsService>().AsSingle();
        Container.BindInterfacesTo<AGXDynamicObjectsManager>().FromNewComponentOnNewGameObject().WithGameObjectName("AGXDynamicObjectsManager").AsSingle();
        Container.BindInterfacesTo<AGXStaticObjectsManager>().AsSingle();
        // Both cargo translation modules are placed under a shared CargoModules group object in
        // the hierarchy.
        Container.BindInterfacesTo<CargoIsTranslatedBetweenZonesModule>().FromNewComponentOnNewGameObject().WithGameObjectName("CargoIsTranslatedModule").UnderTransformGroup("CargoModules").AsSingle();
        Container.BindInterfacesTo<CargoIsTranslatedCheckingDistance>().FromNewComponentOnNewGameObject().WithGameObjectName("CargoIsTranslatedCheckingDistance").UnderTransformGroup("CargoModules").AsSingle();
    }

    private void InstallPlugins()
    {
        // The same simulation plugin is bound in instructor, replay and simulation modes, and in
        // any other mode it is not bound.
        if (JALTALORMonoInstaller.SimMode.IsInstructorMode())
        {
            Container.BindInterfacesTo<AlgoryxSimulationPlugin>().AsSingle();
        }
        if (JALTALORMonoInstaller.SimMode.IsReplayMode())
        {
            Container.BindInterfacesTo<AlgoryxSimulationPlugin>().AsSingle();
        }
        if (JALTALORMonoInstaller.SimMode.IsSimulationMode())
        {
            Container.BindInterfacesTo<AlgoryxSimulationPlugin>().AsSingle();
        }
    }

    private void InstallTMUtils()
    {
        context.GetVariableValue<bool>("ExerciseType");
    }
}
