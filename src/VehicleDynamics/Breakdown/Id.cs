/*
 * The kinds of breakdown that a Breakdown can be given.
 */
namespace VehicleDynamics.Breakdown
{
    public enum Id
    {
        Puncture,
        BlowoutLeftTire
    }
}
