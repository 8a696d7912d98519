using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics;
using Zenject;

namespace TellaDor.Services
{
    // The grip of the user vehicle's tyres: the lower the pressure, the larger the footprint on loose ground.
    public class PhysicEnvironmentService : IPhysicEnvironmentService
    {
        private static readonly Dictionary<string, float> Frictions = new Dictionary<string, float>
        {
            { "Default", 0.6f }, { "Road", 0.6f }, { "Trail", 0.7f }, { "Sand", 0.8f }, { "Critic", 0.9f }
        };

        private readonly Dictionary<string, PhysicMaterial> _materials = new Dictionary<string, PhysicMaterial>();

        [Inject]
        private IVehicleService _vehicleService;

        // Gives the wheels of the user vehicle the physic material of the tyre pressure type.
        public void UpdatePhysicMaterialWithPressureTire(string tirePressureType)
        {
            if (!_materials.TryGetValue(tirePressureType, out PhysicMaterial material))
            {
                float friction = Frictions[tirePressureType];
                material = new PhysicMaterial("Tire" + tirePressureType) { dynamicFriction = friction, staticFriction = friction };
                _materials[tirePressureType] = material;
            }

            foreach (WheelState wheel in _vehicleService.MainVehicle.GetComponentInVehicle<VehicleBase>().wheelState)
            {
                foreach (Collider collider in wheel.wheelCol.GetComponents<Collider>())
                {
                    collider.sharedMaterial = material;
                }
            }
        }
    }
}
