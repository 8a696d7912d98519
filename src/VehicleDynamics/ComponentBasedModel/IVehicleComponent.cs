namespace VehicleDynamics.ComponentBasedModel
{
    // A part of a machine run by its vehicle root.
    public interface IVehicleComponent
    {
        void Init();

        void InjectDependencies(IContainer container);

        void InitWithDependencies();

        void OnUpdate();

        void OnFixedUpdate();

        void Shutdown();
    }
}
