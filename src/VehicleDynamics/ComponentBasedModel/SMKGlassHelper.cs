using System.Linq;
using TellaDor.Configuration;
using TellaDor.Services.EnvironmentService;
using UnityEngine;

namespace VehicleDynamics.ComponentBasedModel
{
    // The SMK glass shader, on the vehicle's body and on the glass under the windshield component.
    public class SMKGlassHelper : GlassHelper
    {
        public SMKGlassHelper(IEnvironmentService environmentService, GameObject owner, SkinnedMeshRenderer vehicleSkinnedMesh, EnvironmentSetting setting)
            : base(environmentService, setting, owner.GetComponentsInChildren<Renderer>().Append(vehicleSkinnedMesh), "CustomShaders/Vehicles/SMKGlass", "_Wetness", "_Fog")
        {
        }
    }
}
