// Stand-in for AGX Dynamics for Unity (AGXUnity.ContactMaterialManager): holds the scene's contact materials.
using System.Collections.Generic;

namespace AGXUnity
{
    public class ContactMaterialManager : ScriptComponent
    {
        public List<ContactMaterialEntry> ContactMaterialEntries { get; } = new List<ContactMaterialEntry>();
    }
}
