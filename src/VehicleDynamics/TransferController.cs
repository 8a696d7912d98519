/*
 * Stores a pickup's transfer-case position, differential lock and drive-mode flags, with events
 * for listeners. Only SetTransferInput, SetDifferentialBlock and SetChains raise events. The TwoH,
 * FourH and FourL setters only store their value. CreateIfPickup returns null for vehicles without
 * the pickup component, so callers must handle a missing controller.
 */
using System;
using VehiclePhysics;

namespace VehicleDynamics
{
    public class TransferController : ITransfer
    {
        public TransferState TransferPosition { get; private set; }
        public bool DifferentialBlock { get; private set; }

        public bool TwoH { get; private set; }
        public bool FourH { get; private set; }
        public bool FourL { get; private set; }
        public event Action OnChains;
        public event Action OnTransfer;
        public event Action OnDifferential;

        VehiclePhysics.VehicleBase _vehicleBase;

        public TransferController(Vehicle vehicle)
        {
            _vehicleBase = vehicle.VehicleBase;
        }

        public static TransferController CreateIfPickup(Vehicle vehicle)
        {
            // A controller is created only when the vehicle has a UserVehiclePickup component, and
            // null is returned otherwise.
            if (vehicle.GetComponent<TellaDor.Vehicles.UserVehiclePickup>().IsNotNull())
            {
                return new TransferController(vehicle);
            }
            return null;
        }
        public void SetTransferInput(TransferState transferInput)
        {
            TransferPosition = transferInput;
            // The event fires on every call, even when the position is unchanged.
            OnTransfer?.Invoke();
        }

        public void SetDifferentialBlock(bool blockInput)
        {
            DifferentialBlock = blockInput;
            OnDifferential?.Invoke();
        }

        public void SetTwoH(bool twoH)
        {
            TwoH = twoH;
        }
        public void SetFourH(bool fourH)
        {
            FourH = fourH;
        }

        public void SetFourL(bool fourL)
        {
            FourL = fourL;
        }

        public void SetChains()
        {
            // Carries no state. It only notifies listeners through OnChains.
            OnChains?.Invoke();
        }

    }
}
