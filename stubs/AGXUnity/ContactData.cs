// Stand-in for AGX Dynamics for Unity (AGXUnity.ContactData): what a contact callback receives (the
// project reads nothing of it).
namespace AGXUnity
{
    public struct ContactData
    {
    }
}
