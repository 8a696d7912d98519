// Stand-in for AGX Dynamics for Unity (AGXUnity.RangeController): keeps its constraint inside a range
// while enabled (unbounded until set).
namespace AGXUnity
{
    public class RangeController : ElementaryConstraint
    {
        public RangeReal Range { get; set; } = new RangeReal(float.NegativeInfinity, float.PositiveInfinity);
    }
}
