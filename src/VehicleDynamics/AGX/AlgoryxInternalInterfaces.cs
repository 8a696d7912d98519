using UnityEngine;

namespace VehicleDynamics.AGX
{
    /// <summary>
    /// Marks the objects that hold AGX's internal interfaces.
    /// </summary>
    public class AlgoryxInternalInterfaces : MonoBehaviour
    {
    }
}
