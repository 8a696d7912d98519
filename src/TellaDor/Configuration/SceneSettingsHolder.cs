using TellaDor.Services.SceneryService;
using UnityEngine;

namespace TellaDor.Configuration
{
    // The settings object that a scene places: while the scene holds one, IConfiguration gives its settings.
    public class SceneSettingsHolder : MonoBehaviour
    {
        public BasicScenerySetting basicScenerySetting = new BasicScenerySetting();
        public EnvironmentSetting environmentSetting = new EnvironmentSetting();
    }
}
