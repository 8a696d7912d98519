/*
 * Root component of the user's machine; every component lookup, including the breakdown and
 * perception controllers, searches this object and its children anew each time it is read.
 */
using Perception;
using UnityEngine;
using VehicleDatabase;
using VehicleDynamics.Breakdown;

namespace TellaDor.Vehicles
{
    /// <summary>
    /// The root of the machine that the user drives.
    /// </summary>
    public class UserVehicle : MonoBehaviour, IUserVehicle
    {
        public HudData hudData = new HudData();

        public IBreakdownController BreakdownController => GetComponentInVehicle<IBreakdownController>();

        public IVehiclePerceptionController PerceptionController => GetComponentInVehicle<IVehiclePerceptionController>();

        public T GetComponentInVehicle<T>()
        {
            // Returns the first match found, searching depth-first, or null when there is none.
            return GetComponentInChildren<T>();
        }
    }
}
