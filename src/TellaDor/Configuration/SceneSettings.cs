using System.Linq;
using TellaDor.Services.SceneryService;

namespace TellaDor.Configuration
{
    // The settings of the scene, one object of each kind.
    public class SceneSettings : IConfiguration
    {
        private readonly object[] _settings = { new BasicScenerySetting(), new EnvironmentSetting() };

        public T GetSetting<T>()
        {
            return _settings.OfType<T>().FirstOrDefault();
        }
    }
}
