namespace VehicleDynamics
{
    public interface ILiftAGXSensorController
    {
        float LifterTotalDisplacement();

        float WheelTotalEuler();

        float MotionWheelCurrentAngle();

        int FLWheelMode();
    }
}
