/*
 * Four indicator images and three text fields, given to the panel handler that sits on the same
 * object.
 */
using TMPro;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_DP_PerformanceInfo : AbstractHComponentDescriptor
    {
        public Image lockImage;
        public Image floatImage;
        public Image upImage;
        public Image downImage;
        public TextMeshProUGUI tolvaDegreesText;
        public TextMeshProUGUI tolvaLoadText;
        public TextMeshProUGUI groundInclinationText;
    }
}
