/*
 * Each WheelStates call finds the VehicleBase among the parents, wraps each of its wheel states in
 * a new Wheel and returns a new array. A Wheel reads the name and ground material from the state
 * it holds only when asked.
 */
using System.Linq;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics.Components
{
    // The wheels of a Vehicle Physics body, as the framework sees them.
    public class VehiclePhysicsWheels : MonoBehaviour, IWheels
    {
        public IWheelState[] WheelStates()
        {
            return GetComponentInParent<VehicleBase>().wheelState.Select(w => (IWheelState)new Wheel(w)).ToArray();
        }

        private class Wheel : IWheelState
        {
            private readonly WheelState _state;

            public Wheel(WheelState state)
            {
                _state = state;
            }

            public string wheelColName => _state.wheelCol.name;

            public GroundMaterial groundMaterial => _state.groundMaterial;
        }
    }
}
