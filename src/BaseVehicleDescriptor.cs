using UnityEngine;

// Base of the components that point out a machine's parts (chassis, shovel, ...) to the rest of the program.
public class BaseVehicleDescriptor : MonoBehaviour
{
}
