// Stand-in for AGX Dynamics for Unity (AGXUnity.MassProperties): a body's mass, calculated or set by the user.
namespace AGXUnity
{
    public class MassProperties
    {
        public DefaultAndUserValueReal Mass { get; } = new DefaultAndUserValueReal();

        public void SetDefaultCalculated(agx.RigidBody nativeRb)
        {
            Mass.DefaultValue = (float)nativeRb.Mass;
        }
    }
}
