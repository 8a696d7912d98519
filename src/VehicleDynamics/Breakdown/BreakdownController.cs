/*
 * Keeps the breakdowns now present in a list, which is read through Breakdowns.
 */
using System;
using System.Collections.Generic;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.Breakdown
{
    // The machine's breakdowns: setting one raises OnBrokendown, repairing it OnRepaired.
    public class BreakdownController : BaseVehicleComponent, IBreakdownController
    {
        private readonly List<Breakdown> _breakdowns = new List<Breakdown>();

        public event Action<Breakdown> OnBrokendown;

        public event Action<Breakdown> OnRepaired;

        public IReadOnlyList<Breakdown> Breakdowns => _breakdowns;

        public void SetBreakdown(Breakdown breakdown)
        {
            // Nothing checks for duplicates: adding one breakdown twice lists it twice and raises
            // OnBrokendown each time.
            _breakdowns.Add(breakdown);
            OnBrokendown?.Invoke(breakdown);
        }

        public void Repair(Breakdown breakdown)
        {
            // Remove takes one occurrence by reference, so the event fires only for a breakdown
            // that was listed.
            if (_breakdowns.Remove(breakdown))
                OnRepaired?.Invoke(breakdown);
        }
    }
}
