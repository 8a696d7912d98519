/*
 * Polls the load manager each update and raises both events only when the load differs from the
 * last value seen: first with the previous, new and maximum load, then with both loads as
 * fractions of the current maximum.
 */
using System;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    // The machine's cargo: reports each change of its load manager's load.
    public class VehicleCargoContainer : BaseVehicleComponent
    {
        public event Action<float, float, float> OnCargoVariation;
        public event Action<float, float> OnRatioVariation;

        private ILoadManager _loadManager;
        private float _cargo;

        public override void InjectDependencies(IContainer container)
        {
            _loadManager = container.GetVehicleComponent<ILoadManager>();
        }

        public override void OnUpdate()
        {
            float cargo = _loadManager.GetCurrentLoad();
            if (cargo == _cargo)
            {
                return;
            }
            float maxCargo = _loadManager.GetMaxLoad();
            float previous = _cargo;
            _cargo = cargo;
            OnCargoVariation?.Invoke(previous, cargo, maxCargo);
            // With a maximum of 10 and a load going from 2 to 5, the ratios are 0.2 and 0.5; the
            // first report starts from 0.
            OnRatioVariation?.Invoke(previous / maxCargo, cargo / maxCargo);
        }
    }
}
