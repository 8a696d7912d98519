namespace VehicleDatabase
{
    // What is known of a user vehicle beforehand (its HUD data).
    public class UserVehicleHelper
    {
        public UserVehicleHelper(HudData hudData)
        {
            HudData = hudData;
        }

        public HudData HudData { get; }
    }
}
