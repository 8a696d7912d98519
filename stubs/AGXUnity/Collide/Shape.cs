// Stand-in for AGX Dynamics for Unity (AGXUnity.Collide.Shape): a collision shape; initialising it adds
// its native geometry to the simulation's space.
namespace AGXUnity.Collide
{
    public class Shape : ScriptComponent
    {
        public agxCollide.Geometry NativeGeometry { get; private set; }

        protected override bool Initialize()
        {
            NativeGeometry = new agxCollide.Geometry(this);
            GetSimulation().getSpace().add(NativeGeometry);
            return true;
        }
    }
}
