/*
 * Wraps the AGX rigid body of a vehicle behind the vehicle rigidbody interface: speed comes from
 * its native velocity, forces are applied in its local frame, and collisions are forwarded. The
 * constructor treats the body's parent transform as the vehicle root and caches the local pose of
 * every RigidBody and Constraint below it. Translate later places the root and restores those
 * poses, so a whole multi-body vehicle moves as one.
 */
using System;
using AGXUnity;
using AGXUnity.Utils;
using UnityEngine;
using Extensions = AGXUnity.Utils.Extensions;
using agxCollide;
using Leap.Unity;

namespace VehicleDynamics.Components
{
    public class AlgoryxVehicleRigidbody : IVehicleRigidbody
    {
        public AlgoryxVehicleRigidbody(Transform vehicleRigidbodyTransform)
        {
            _vehicleRigidbodyTransform = vehicleRigidbodyTransform;
            _fakeVehicle = vehicleRigidbodyTransform.parent;
            _vehicleRigidbody = vehicleRigidbodyTransform.GetComponent<RigidBody>();
            // These arrays and the cache arrays below share indices; bodies or constraints added
            // under the root after construction are not moved by Translate.
            _allRigidbodies = _fakeVehicle.GetComponentsInChildren<RigidBody>();
            _allConstraint = _fakeVehicle.GetComponentsInChildren<Constraint>();

            _cachedRbTransforms = new LocalTransforms[_allRigidbodies.Length];
            _cachedConstraintsTransforms = new LocalTransforms[_allConstraint.Length];

            for (var i = 0; i < _allRigidbodies.Length; i++)
            {
                _cachedRbTransforms[i] = new LocalTransforms(_allRigidbodies[i].transform.localPosition,
                    _allRigidbodies[i].transform.localRotation);
            }
            for (int i = 0; i < _allConstraint.Length; i++)
            {
                _cachedConstraintsTransforms[i] = new LocalTransforms(_allConstraint[i].transform.localPosition,
                    _allConstraint[i].transform.localRotation);
            }
        }

        private struct LocalTransforms
        {
            public Vector3 position;
            public Quaternion rotation;
            
            public LocalTransforms(Vector3 transformLocalPosition, Quaternion transformLocalRotation)
            {
                position = transformLocalPosition;
                rotation = transformLocalRotation;
            }
        }
        /// <summary>
        /// Read from the AGX mass properties on each access.
        /// </summary>
        public float Mass => _vehicleRigidbody.MassProperties.Mass.Value;
        public Quaternion InertiaTensorRotation { get; }
        public Vector3 IntertiaTensor { get; }

        private Transform _vehicleRigidbodyTransform;

        private RigidBody _vehicleRigidbody;

        public RigidBody VehicleRigidbody => _vehicleRigidbody;

        private RigidBody[] _allRigidbodies;
        public RigidBody[] AllRigidbodies => _allRigidbodies;
        
        private Constraint[] _allConstraint;

        private Transform _fakeVehicle;
        private LocalTransforms[] _cachedRbTransforms;
        private LocalTransforms[] _cachedConstraintsTransforms;

        public float SpeedInMeterPerSecond()
        {
            if (_vehicleRigidbody != null)
            {
                var vel = _vehicleRigidbody.Native.getVelocity();
                // Returns the magnitude only, so reversing also gives a positive speed; the method
                // returns 0 when no RigidBody was found.
                var speed = (float) vel.length();
                return speed;
            }
            return 0;
        }

        public float SpeedInKilometersPerHour()
        {

            // Rounded to whole km/h: 4.2 m/s gives 15.12, which is returned as 15.
            return Mathf.Round(SpeedInMeterPerSecond() * 3.6f);
        }

        public void AddRelativeForce(Vector3 forceVector)
        {
            // The force vector is taken in the body transform's local frame, turned into a world
            // direction, and converted to AGX handedness before it is applied.
            _vehicleRigidbody.Native.addForce(_vehicleRigidbodyTransform.TransformDirection(forceVector).ToHandedVec3());
        }

        public void AddChildAndResetItsLocalPositionAndRotation(Transform other)
        {
            _vehicleRigidbodyTransform.AddChildAndResetItsLocalPositionAndRotation(other);
        }

        /// <summary>
        /// Moves the root first, because each body's new world pose is computed from the root's
        /// transform and its cached local pose. Bodies are set through their native objects, while
        /// constraints only get their local transforms reset.
        /// </summary>
        public void Translate(Vector3 pos, Quaternion rot)
        {
             _fakeVehicle.position = pos;
            _fakeVehicle.rotation = rot;
            
            for (var i = 0; i < _allRigidbodies.Length; i++)
            {
                _allRigidbodies[i].Native.setPosition(_fakeVehicle.TransformPoint(_cachedRbTransforms[i].position).ToHandedVec3());
                _allRigidbodies[i].Native.setRotation(_fakeVehicle.TransformRotation(_cachedRbTransforms[i].rotation).ToHandedQuat());
            }
            for (int i = 0; i < _allConstraint.Length; i++)
            {
                _allConstraint[i].transform.localPosition = _cachedConstraintsTransforms[i].position;
                _allConstraint[i].transform.localRotation = _cachedConstraintsTransforms[i].rotation;
            }
        }

        public event Action<CollisionData> OnVehicleCollision;
        public event Action<Collider> OnVehicleRawCollision;
        public event Action<Collider> OnVehicleTrigger;
        
        public event Action<GeometryContact, Tags[]> OnAlgoryxCollision;
        public void NotifyCollision(GeometryContact geometryContact, Tags[] tags)
        {
            // Does nothing when no handler is subscribed.
            OnAlgoryxCollision?.Invoke(geometryContact, tags);
        }
    }
}
