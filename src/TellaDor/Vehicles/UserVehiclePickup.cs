using UnityEngine;

namespace TellaDor.Vehicles
{
    // Marks a user vehicle that is a pickup (it has a transfer case).
    public class UserVehiclePickup : MonoBehaviour
    {
    }
}
