/*
 * Gear images plus program and gear texts for the panel handler beside them.
 */
using TMPro;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_DP_DriveTrainGear : AbstractHComponentDescriptor
    {
        public Image[] gearImages;
        public TextMeshProUGUI programText;
        public TextMeshProUGUI gearText;
    }
}
