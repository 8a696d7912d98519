/*
 * SetVehiclePhysics must run before GetThrotle. On each call, GetThrotle reads the throttle as an
 * integer from the stored vehicle's input channel.
 */
using VehiclePhysics;

namespace VehicleDynamics.ComponentBasedModel
{
    // The throttle held in the vehicle's Vehicle Physics input.
    public class VehicleThrottleComponent : BaseVehicleComponent, IVehicleThrotle, IVehiclePhysicsReliant
    {
        private VehicleBase _vehicleBase;

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            _vehicleBase = vehiclebase;
        }

        public int GetThrotle()
        {
            return _vehicleBase.data.Get(Channel.Input, InputData.Throttle);
        }
    }
}
