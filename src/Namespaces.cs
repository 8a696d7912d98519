// Company namespaces that the project imports and takes nothing from: each holds one empty internal marker,
// since a namespace without a type does not exist.
namespace DashboardTools { internal static class Marker { } }
namespace HUD { internal static class Marker { } }
namespace TellaDor.Audio { internal static class Marker { } }
namespace TellaDor.Eer { internal static class Marker { } }
namespace TellaDor.Effects { internal static class Marker { } }
namespace TellaDor.Enums { internal static class Marker { } }
namespace TellaDor.Ettem.Configurations { internal static class Marker { } }
namespace TellaDor.Extensions { internal static class Marker { } }
