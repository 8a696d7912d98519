using System.Linq;
using TellaDor.Configuration;
using TellaDor.Services.EnvironmentService;
using UnityEngine;

namespace VehicleDynamics.ComponentBasedModel
{
    // The project's own (Amplify) glass shader, on the vehicle's body and on the glass under the windshield component.
    public class CustomGlassHelper : GlassHelper
    {
        public CustomGlassHelper(IEnvironmentService environmentService, GameObject owner, SkinnedMeshRenderer vehicleSkinnedMesh, EnvironmentSetting setting)
            : base(environmentService, setting, owner.GetComponentsInChildren<Renderer>().Append(vehicleSkinnedMesh), "CustomShaders/Vehicles/Glass", "_RainIntensity", "_InteriorState")
        {
        }
    }
}
