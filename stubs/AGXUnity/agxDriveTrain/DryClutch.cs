// Stand-in for AGX Dynamics (agxDriveTrain.DryClutch): keeps whether it is engaged.
namespace agxDriveTrain
{
    public class DryClutch
    {
        private bool _engaged;

        public void setEngage(bool engage) => _engaged = engage;

        public bool isEngaged() => _engaged;

        /// <summary>
        /// These setters store nothing; AGX Dynamics applies them to the clutch.
        /// </summary>
        public void setTorqueCapacity(double capacity)
        {
        }

        public void setTimeConstant(double timeConstant)
        {
        }

        public void setAutoLock(bool autoLock)
        {
        }

        public void setLock(bool locked)
        {
        }

        public void setManualMode(bool manual)
        {
        }

        public void setFraction(double fraction)
        {
        }
    }
}
