using System;
using UnityEngine;

namespace TellaDor.HUD
{
    public interface IHComponentDescriptor
    {
    }

    // Holds the texts, images and needles that a panel draws on.
    public abstract class AbstractHComponentDescriptor : MonoBehaviour, IHComponentDescriptor
    {
        // A needle turning its pivot from MinAngle to MaxAngle as the value goes from MinValue to MaxValue.
        [Serializable]
        public class Needle
        {
            public Transform Pivot;
            public float MinValue;
            public float MaxValue = 1f;
            public float MinAngle;
            public float MaxAngle;
        }
    }
}
