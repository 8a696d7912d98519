/*
 * HUD settings of a user vehicle: one flag, false by default.
 */
namespace VehicleDatabase
{
    public class HudData
    {
        public bool keepGasolineAngleInBounds;
    }
}
