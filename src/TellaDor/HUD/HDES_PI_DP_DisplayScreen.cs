/*
 * Text fields of the display screen panel, handed to the panel handler on the same object.
 */
using TMPro;

namespace TellaDor.HUD
{
    public class HDES_PI_DP_DisplayScreen : AbstractHComponentDescriptor
    {
        public TextMeshProUGUI velocityText;
        public TextMeshProUGUI fakeWorkHoursText;
        public TextMeshProUGUI gearText1;
        public TextMeshProUGUI gearText2;
        public TextMeshProUGUI hourText;
    }
}
