// Stand-in for AGX Dynamics for Unity (AGXUnity.Copier): imported by the project, nothing taken from it;
// an empty internal marker makes the namespace exist for the assemblies that import it.
namespace AGXUnity.Copier { internal static class Marker { } }
