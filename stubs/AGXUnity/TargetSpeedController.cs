// Stand-in for AGX Dynamics for Unity (AGXUnity.TargetSpeedController): drives its constraint at a speed
// while enabled.
namespace AGXUnity
{
    public class TargetSpeedController : ElementaryConstraint
    {
        public float Speed { get; set; }
    }
}
