using System.Linq;
using TellaDor.Services.SceneryService;

namespace TellaDor.Configuration
{
    // The settings of the scene, one object of each kind: those of the scene's settings holder, else the defaults.
    public class SceneSettings : IConfiguration
    {
        private readonly object[] _settings = { new BasicScenerySetting(), new EnvironmentSetting() };

        public T GetSetting<T>()
        {
            SceneSettingsHolder scene = UnityEngine.Object.FindAnyObjectByType<SceneSettingsHolder>();
            object[] settings = scene != null ? new object[] { scene.basicScenerySetting, scene.environmentSetting } : _settings;
            return settings.OfType<T>().FirstOrDefault();
        }
    }
}
