// Stand-in for AGX Dynamics for Unity (AGXUnity.RigidBody): on initialising, its native body starts at the
// transform's pose with the shapes below it, and its mass properties are calculated from them.
using AGXUnity.Collide;
using AGXUnity.Utils;

namespace AGXUnity
{
    public class RigidBody : ScriptComponent
    {
        public agx.RigidBody Native { get; private set; }

        public MassProperties MassProperties { get; } = new MassProperties();

        /// <summary>
        /// Unlike AGX, never applied to the native body here.
        /// </summary>
        public agx.RigidBody.MotionControl MotionControl { get; set; } = agx.RigidBody.MotionControl.DYNAMICS;

        protected override bool Initialize()
        {
            Native = new agx.RigidBody();
            Native.setPosition(transform.position.ToHandedVec3());
            Native.setRotation(transform.rotation.ToHandedQuat());
            foreach (Shape shape in GetComponentsInChildren<Shape>())
                Native.add(shape.GetInitialized<Shape>().NativeGeometry);
            Native.updateMassProperties(0b111);
            MassProperties.SetDefaultCalculated(Native);
            return true;
        }
    }
}
