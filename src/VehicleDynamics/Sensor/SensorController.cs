using System.Linq;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.Sensor
{
    // The machine's sensors: handed the vehicle once its dependencies are known, then sampled each fixed step.
    // A machine leaves out a sensor it cannot feed by setting it to null.
    public class SensorController : BaseVehicleComponent, ISensorController
    {
        public Odometer odometer = new Odometer();
        public Accelerometer accelerometer = new Accelerometer { noiseFilter = new Vector3Smoothing() };
        public BrakeInMovement brakeInMovement = new BrakeInMovement();
        public EngineIdle engineIdle = new EngineIdle();

        private VehicleDynamics.Vehicle _vehicle;
        private ISensor[] _sensors = new ISensor[0];

        public float DistanceTraveledInMeters => odometer.meters;

        public override void InjectDependencies(IContainer container)
        {
            _vehicle = container.GetVehicleComponent<VehicleDynamics.Vehicle>();
        }

        public override void InitWithDependencies()
        {
            _sensors = new ISensor[] { odometer, accelerometer, brakeInMovement, engineIdle }.Where(s => s != null).ToArray();
            foreach (ISensor sensor in _sensors)
            {
                (sensor as IVehicleReliant)?.SetVehicle(_vehicle);
                (sensor as IVehiclePhysicsReliant)?.SetVehiclePhysics(_vehicle.VehicleBase);
            }
        }

        // The sensors are parts of this component.
        public override T[] GetVehicleComponents<T>()
        {
            return base.GetVehicleComponents<T>().Concat(_sensors.OfType<T>()).ToArray();
        }

        public override void OnFixedUpdate()
        {
            foreach (ISensor sensor in _sensors)
                sensor.Sample();
        }
    }
}
