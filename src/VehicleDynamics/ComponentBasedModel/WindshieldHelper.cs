using TellaDor.Configuration;
using TellaDor.Services.EnvironmentService;
using UnityEngine;

namespace VehicleDynamics.ComponentBasedModel
{
    // The windshield shader, on the vehicle's body, with the properties that its config names.
    public class WindshieldHelper : GlassHelper
    {
        public WindshieldHelper(IEnvironmentService environmentService, SkinnedMeshRenderer vehicleSkinnedMesh, EnvironmentSetting setting, WindshieldConfig config)
            : base(environmentService, setting, new Renderer[] { vehicleSkinnedMesh }, "CustomShaders/Vehicles/Windshield", config.rainProperty, config.interiorProperty)
        {
        }
    }
}
