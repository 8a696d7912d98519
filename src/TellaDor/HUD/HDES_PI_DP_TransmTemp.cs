/*
 * A descriptor with one needle, which HScreen hands to the panel beside it.
 */
namespace TellaDor.HUD
{
    public class HDES_PI_DP_TransmTemp : AbstractHComponentDescriptor
    {
        public Needle transmTempNeedle = new Needle();
    }
}
