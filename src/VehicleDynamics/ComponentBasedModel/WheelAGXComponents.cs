/*
 * Holds serialized AGX references, each wheel's rigid body plus its angular and steering
 * constraints, grouped by axle for setup in the inspector; it has no behaviour of its own.
 */
using AGXUnity;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VehicleDynamics.ComponentBasedModel
{
    public class WheelsAGX : BaseVehicleComponent
    {
        [Serializable]
        public class WheelAGXComponents
        {
            [SerializeField]
            private Constraint _angularConstraint;
            [SerializeField]
            private Constraint _steerConstraint;
            [SerializeField]
            private RigidBody _wheelRigidbody;

            public RigidBody WheelRigidbody { get => _wheelRigidbody; }
            public Constraint AngularConstraint { get => _angularConstraint; }
            public Constraint SteerConstraint { get => _steerConstraint; }
            /// <summary>
            /// A wheel counts as steerable only when a steering constraint is assigned.
            /// </summary>
            public bool Steerable { get => _steerConstraint != null; }
        }

        [Serializable]
        public class AxleAGX
        {
            public List<WheelAGXComponents> Wheels;
        }

        public List<AxleAGX> Axles;
    }
}
