/*
 * Lets subscribers learn, through one bool event, when the ceiling state flips.
 */
using System;

namespace Perception
{
    public interface IVehiclePerceptionController
    {
        event Action<bool> OnCeilingChanged;
    }
}
