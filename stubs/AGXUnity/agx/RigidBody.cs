// Stand-in for AGX Dynamics (agx.RigidBody): a native body's position, rotation, velocity and mass
// (the volume of its boxes times the default density of 1000 kg/m3). It is not integrated: it moves where
// it is put; a force changes its velocity over one time step.
using System.Collections.Generic;

namespace agx
{
    public class RigidBody
    {
        public enum MotionControl
        {
            STATICS,
            KINEMATICS,
            DYNAMICS
        }

        private const double Density = 1000.0;
        private readonly List<agxCollide.Geometry> _geometries = new List<agxCollide.Geometry>();
        private Vec3 _position = new Vec3(0, 0, 0);
        private Quat _rotation = new Quat(0, 0, 0, 1);
        private Vec3 _velocity = new Vec3(0, 0, 0);

        internal double Mass { get; private set; } = 1.0;

        internal void add(agxCollide.Geometry geometry) => _geometries.Add(geometry);

        public Vec3 getPosition() => _position;

        public Vec3 getVelocity() => _velocity;

        public void addForce(Vec3 force)
        {
            // Velocity changes at once and the position never follows; AGX accumulates the force
            // for the next integrated step.
            _velocity += force * (UnityEngine.Time.fixedDeltaTime / Mass);
        }

        public void setPosition(Vec3 p) => _position = p;

        public void setRotation(Quat q) => _rotation = q;

        // Kinematic move: the body is at the target, with the velocity that gets it there in the given time.
        public void moveTo(Vec3 targetPosition, Quat targetRotation, double duration)
        {
            _velocity = (targetPosition - _position) * (1.0 / duration);
            _position = targetPosition;
            _rotation = targetRotation;
        }

        public void updateMassProperties(uint mask)
        {
            double volume = 0;
            foreach (agxCollide.Geometry geometry in _geometries)
                if (geometry.Shape is AGXUnity.Collide.Box box)
                    volume += box.Volume;
            if (volume > 0)
                Mass = volume * Density;
        }
    }
}
