using System.Collections.Generic;
using UnityEngine;

namespace VehicleDynamics.Descriptors.Algoryx
{
    // Names the parts of a machine's front fork: its graphic wheels.
    public class AGXFrontForkPartsDescriptor : MonoBehaviour
    {
        public List<Transform> Wheels = new List<Transform>();
    }
}
