using UnityEngine;

namespace TellaDor.Vehicles
{
    // Points at the vehicle's visible body.
    public class VehicleMeshDescriptor : MonoBehaviour
    {
        public SkinnedMeshRenderer mainSkinnedMesh;
    }
}
