namespace VehicleDynamics.Ensemble
{
    // A machine's drive train as its other parts see it: its engine, its speed and its direction.
    public abstract class DriveTrainController : MachineDriveTrain
    {
        public abstract bool IsGoingForward();
    }
}
