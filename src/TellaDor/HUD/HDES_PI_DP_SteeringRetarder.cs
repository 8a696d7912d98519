/*
 * Steering image and text, retarder slider and texts, and maxValueRot, given to the panel handler
 * on the same object.
 */
using TMPro;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_DP_SteeringRetarder : AbstractHComponentDescriptor
    {
        public Image steeringImage;
        public TextMeshProUGUI steeringDegreesText;
        public Slider retarderSlider;
        public TextMeshProUGUI retarderPercentageText;
        public TextMeshProUGUI autoRetarderText;
        public float maxValueRot;
    }
}
