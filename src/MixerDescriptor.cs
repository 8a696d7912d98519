using UnityEngine;

// Marks a concrete mixer truck's drum.
public class MixerDescriptor : BaseVehicleDescriptor
{
    public GameObject mixerObj;
}
