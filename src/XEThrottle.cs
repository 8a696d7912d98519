using VehicleDynamics.ComponentBasedModel;

/// <summary>
/// Throttle of the machines with a XE: while locked it keeps the value it had when locked.
/// </summary>
public class XEThrottle : BaseVehicleComponent
{
    private float _normalizedThrottle;

    public bool IsThrottleLocked { get; private set; }

    public float NormalizedThrottle
    {
        get
        {
            return _normalizedThrottle;
        }
        set
        {
            if (!IsThrottleLocked)
            {
                _normalizedThrottle = value;
            }
        }
    }

    public void LockThrottle()
    {
        IsThrottleLocked = true;
    }

    public void UnlockThrottle()
    {
        IsThrottleLocked = false;
    }
}
