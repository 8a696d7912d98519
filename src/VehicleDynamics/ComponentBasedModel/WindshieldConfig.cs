using System;

namespace VehicleDynamics.ComponentBasedModel
{
    // The properties of the windshield shader that hold the rain and the interior glass state.
    [Serializable]
    public class WindshieldConfig
    {
        public string rainProperty = "_RainAmount";

        public string interiorProperty = "_InteriorState";
    }
}
