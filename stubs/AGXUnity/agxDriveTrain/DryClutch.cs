// Stand-in for AGX Dynamics (agxDriveTrain.DryClutch): keeps what is set on it.
namespace agxDriveTrain
{
    public class DryClutch
    {
        private bool _engaged;
        private double _torqueCapacity;
        private double _timeConstant;
        private bool _autoLock;
        private bool _locked;
        private bool _manualMode;
        private double _fraction;

        public void setEngage(bool engage) => _engaged = engage;

        public bool isEngaged() => _engaged;

        public void setTorqueCapacity(double capacity) => _torqueCapacity = capacity;

        public void setTimeConstant(double timeConstant) => _timeConstant = timeConstant;

        public void setAutoLock(bool autoLock) => _autoLock = autoLock;

        public void setLock(bool locked) => _locked = locked;

        public void setManualMode(bool manual) => _manualMode = manual;

        public void setFraction(double fraction) => _fraction = fraction;
    }
}
