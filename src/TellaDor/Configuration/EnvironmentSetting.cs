using System;

namespace TellaDor.Configuration
{
    [Serializable]
    public class EnvironmentSetting
    {
        // How wet the glass gets in the rain, by intensity (low, medium, high).
        public float[] rainByIntensity = { 0.3f, 0.6f, 1f };
    }
}
