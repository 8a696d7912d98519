/*
 * Single indicator images and a set of top-box images, handed to the panel handler on the same
 * object.
 */
using TMPro;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_DP_OtherElements : AbstractHComponentDescriptor
    {
        public Image wheelImage;
        public Image tractionControlImage;
        public Image machineLockImage;
        public Image reverseWarningsImage;
        public Image retarderImage;
        public Image lockAccekeratorImage;
        public Image[] topBoxImages;
    }
}
