/*
 * Keys under which values are written to and read from the data bus.
 */
namespace TellaDor.Services.Bus
{
    public enum DataBusKey
    {
        UserAcceleration,
        CollisionAcceleration,
        CollisionAccelerationAverage,
        LiftDisplacement,
        WheelDeltaAngle,
        MotionWheelCurrentAngle,
        FLWheelMode
    }
}
