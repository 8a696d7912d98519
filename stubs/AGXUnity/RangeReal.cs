// Stand-in for AGX Dynamics for Unity (AGXUnity.RangeReal): a min-max pair.
namespace AGXUnity
{
    public struct RangeReal
    {
        public float Min;
        public float Max;

        public RangeReal(float min, float max)
        {
            Min = min;
            Max = max;
        }
    }
}
