using UnityEngine;

namespace VehicleDynamics.AGX
{
    /// <summary>
    /// Marks the objects that join Vehicle Physics to AGX.
    /// </summary>
    public class VPPIntegration : MonoBehaviour
    {
    }
}
