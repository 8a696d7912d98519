/*
 * Copies four lift and wheel readings from the lift sensor controller to the data bus on each
 * Write; Dispose has nothing to release because no events are subscribed.
 */
using TellaDor.Services;
using TellaDor.Services.Bus;

namespace VehicleDynamics.ComponentBasedModel
{
    public class LiftAGXSensorWriter : ComponentWriter<ILiftAGXSensorController, LiftAGXSensorWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.LiftDisplacement, component.LifterTotalDisplacement());
            bus.Write(DataBusKey.WheelDeltaAngle, component.WheelTotalEuler());
            bus.Write(DataBusKey.MotionWheelCurrentAngle, component.MotionWheelCurrentAngle());
            bus.Write(DataBusKey.FLWheelMode, component.FLWheelMode());
        }

        public void Dispose()
        {
        }
    }
}
