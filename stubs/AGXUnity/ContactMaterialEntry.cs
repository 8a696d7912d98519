// Stand-in for AGX Dynamics for Unity (AGXUnity.ContactMaterialEntry): a contact material of the manager,
// oriented or not by a reference object.
using UnityEngine;

namespace AGXUnity
{
    public class ContactMaterialEntry
    {
        public bool IsOriented { get; set; }

        public GameObject ReferenceObject { get; set; }

        public ContactMaterial ContactMaterial { get; set; }
    }
}
