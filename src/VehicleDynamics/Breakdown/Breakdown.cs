/*
 * A breakdown that carries nothing but the Id it was made with.
 */
namespace VehicleDynamics.Breakdown
{
    public class Breakdown
    {
        public Breakdown(Id id)
        {
            Id = id;
        }

        public Id Id { get; }
    }
}
