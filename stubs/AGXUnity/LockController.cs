// Stand-in for AGX Dynamics for Unity (AGXUnity.LockController): holds its constraint still while enabled.
namespace AGXUnity
{
    public class LockController : ElementaryConstraint
    {
        public float Position { get; set; }
    }
}
