// Stand-in for AGX Dynamics for Unity (AGXUnity.ContactMaterial): the friction and viscosity between two
// materials, kept as set.
using UnityEngine;

namespace AGXUnity
{
    public class ContactMaterial : ScriptableObject
    {
        public Vector2 FrictionCoefficients { get; set; }

        public Vector2 SurfaceViscosity { get; set; }
    }
}
