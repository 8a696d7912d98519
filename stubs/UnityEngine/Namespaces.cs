// Stand-in for Unity namespaces that the project imports and takes nothing from: each holds one empty
// internal marker, since a namespace without a type does not exist for the assemblies that import it.
namespace UnityEngine.Animations { internal static class Marker { } }
namespace UnityEngine.Assertions { internal static class Marker { } }
namespace UnityEngine.Events { internal static class Marker { } }
namespace UnityEngine.Rendering { internal static class Marker { } }
namespace UnityEngine.Serialization { internal static class Marker { } }
namespace UnityEngine.UIElements { internal static class Marker { } }
