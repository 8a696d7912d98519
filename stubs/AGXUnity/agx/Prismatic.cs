// Stand-in for AGX Dynamics (agx.Prismatic): the native side of a prismatic constraint, reading the
// position that the AGXUnity.Constraint stand-in moves.
namespace agx
{
    public class Prismatic
    {
        private readonly AGXUnity.Constraint _constraint;

        public Prismatic(AGXUnity.Constraint constraint)
        {
            _constraint = constraint;
        }

        public double getAngle() => _constraint.GetCurrentAngle();
    }
}
