/*
 * Adapts AGX wheels to the IWheels interface: WheelStates walks every axle of the parent vehicle's
 * WheelsAGX and reports one state per wheel, named after the wheel's rigidbody and carrying no
 * ground material. Each call builds fresh state objects.
 */
using System.Collections.Generic;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics.Components;
using VehiclePhysics;

namespace VehicleDynamics.AGX
{
    // The machine's wheels, over the AGX wheels of its WheelsAGX.
    public class BasicWheelsAGX : BaseVehicleComponent, IWheels
    {
        /// <summary>
        /// Looked up through the parent Vehicle on every read; nothing is cached.
        /// </summary>
        public WheelsAGX WheelsAgx => GetComponentInParent<Vehicle>().GetVehicleComponent<WheelsAGX>();

        public IWheelState[] WheelStates()
        {
            List<IWheelState> states = new List<IWheelState>();
            foreach (WheelsAGX.AxleAGX axle in WheelsAgx.Axles)
            {
                foreach (WheelsAGX.WheelAGXComponents wheel in axle.Wheels)
                {
                    states.Add(new WheelState(wheel.WheelRigidbody.name));
                }
            }
            // States come out axle by axle, in each axle's wheel order.
            return states.ToArray();
        }

        // An AGX wheel touches no Vehicle Physics ground.
        private class WheelState : IWheelState
        {
            public WheelState(string name)
            {
                wheelColName = name;
            }

            public string wheelColName { get; }

            public GroundMaterial groundMaterial => null;
        }
    }
}
