// Stand-in for AGX Dynamics for Unity (AGXUnity.Collide.HeightField): a terrain surface shape (no box: it
// touches nothing in the stand-in).
namespace AGXUnity.Collide
{
    public class HeightField : Shape
    {
    }
}
