/*
 * One wheel as read: its collider's name and its ground material.
 */
using VehiclePhysics;

namespace VehicleDynamics.Components
{
    public interface IWheelState
    {
        string wheelColName { get; }

        GroundMaterial groundMaterial { get; }
    }
}
