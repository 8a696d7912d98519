// Stand-in for Vehicle Physics Pro (VehiclePhysics.GroundMaterial): the ground a wheel stands on.
using UnityEngine;

namespace VehiclePhysics
{
    public class GroundMaterial
    {
        public PhysicMaterial physicMaterial;
    }
}
