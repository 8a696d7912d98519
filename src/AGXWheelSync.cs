/*
 * Mirrors wheel spin and steering from the authoritative vehicle onto wheel graphics on the other
 * clients. On the authority side, once the vehicle is ready, each graphic wheel is paired by index
 * with its physics constraints. NetUpdate then reads their angles and sends one command per wheel,
 * followed by a finishing command that carries a timestamp. The server relays both as client RPCs.
 * Non-authority clients collect the values into a per-wheel buffer, copy it onto a stack as a
 * snapshot at each finishing call, and FixedUpdate interpolates between two snapshots, played back
 * a fixed delay behind the sender's clock.
 */
using System;
using System.Collections.Generic;
using AGXUnity;
using AGXUnity.Collide;
using ModestTree;
using UnityEngine;
using UnityEngine.Networking;
using VehicleDynamics;
using VehicleDynamics.AGX;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics.Components;
using VehicleDynamics.Descriptors.Algoryx;
using VehicleDynamics.Input;
using Zenject;

#region Debug Regions
#pragma warning disable 162,409,414
#endregion

/// <summary>
/// Class that synchronizes AGX wheel graphics in clients.
/// </summary>
#pragma warning disable 618
public class AGXWheelSync : NetAuthorityBehaviour
#pragma warning restore 618
{
    #region Configurable Members

    /// <summary>
    /// Graphic wheels paired by list index with their physics constraints; the index is also the
    /// wheel id sent over the network, so the order must match on every peer.
    /// </summary>
    public List<AGXWheelGraphicsPair> wheels = new List<AGXWheelGraphicsPair>();
      
    #endregion

    #region Serialized Members


    #endregion

    #region Non Serialized Members

    [Inject]
    private IVehicleService vehicleService;

    /// <summary>
    /// Receive buffer with one slot per wheel, filled by RpcReceiveWheel and copied into a snapshot
    /// on RpcFinishStream; a slot keeps its last value if no new wheel RPC reaches it.
    /// </summary>
    private List<WheelPackage> _tempPackages = new List<WheelPackage>();

    private InterpolationPackage _fromPackage;
    private InterpolationPackage _toPackage;

    /// <summary>
    /// Snapshots are kept as a stack, so Pop yields the newest first; ChangePackage clears it after
    /// each switch.
    /// </summary>
    private Stack<InterpolationPackage> _timeLine = new Stack<InterpolationPackage>();

    /// <summary>
    /// Playback lag in seconds: interpolation starts with the clock this far before the older
    /// snapshot's timestamp.
    /// </summary>
    private float _delay = 0.33f;
    private bool _isInitialized;
    /// <summary>
    /// Stays false until the first RpcFinishStream arrives; that first stream only sets it, so its
    /// wheel values are not used.
    /// </summary>
    private bool _newPackage;

    private bool _interpolating;
    /// <summary>
    /// Largest gap in seconds between start and target snapshots that ChangePackage accepts before
    /// replacing the start with the next stacked snapshot and restarting the clock.
    /// </summary>
    private const float MaxDelay = 0.5f;
    /// <summary>
    /// Time elapsed in the current segment, the numerator of GetStep.
    /// </summary>
    private float _deltaSyncTime;
    /// <summary>
    /// Playback clock compared against snapshot timestamps to decide when to move to the next
    /// segment.
    /// </summary>
    private float _syncTime;

    private const float pi2 = Mathf.PI * 2f;

    #endregion

    #region Non Serializable Members

    #endregion

    #region Private Members

    [Serializable]
    public class AGXWheelGraphicsPair
    {
        public Transform GraphicWheel;
        public Constraint AngSpeedConstraint;
        public Constraint SteerConstraint;

        public AGXWheelGraphicsPair(Transform graphicWheel)
        {
            this.GraphicWheel = graphicWheel;
        }
    }

    [Serializable]
    private struct WheelPackage
    {
        [SerializeField]
        public int Index { get; set; }

        public float AngularPosition { get; set; }

        public float AngularVelocity { get; set; }

        public float SteerAngle { get; set; }

        public WheelPackage(int index, float angularPosition, float angularVelocity, float steerAngle) : this()
        {
            Index = index;
            AngularPosition = angularPosition;
            AngularVelocity = angularVelocity;
            SteerAngle = steerAngle;
        }
    }


    private class InterpolationPackage
    {
        public float timeStamp;
        public List<WheelPackage> packages = new List<WheelPackage>();

    }

    #endregion

    #region NetAuthorityBehaviour Callbacks

    protected override bool ShouldAddBehaviour()
    {
        // Added only to objects that carry the front fork descriptor, whose wheel list
        // AddBehaviourToGameObject reads.
        return GetComponent<AGXFrontForkPartsDescriptor>().IsNotNull();
    }

    protected override void AddBehaviourToGameObject()
    {
        var wheelsComponents = GetComponent<AGXFrontForkPartsDescriptor>().Wheels;
        foreach (var w in wheelsComponents)
        {
            // Each descriptor wheel becomes a graphics pair in descriptor order, and its object is
            // registered as a network child of this one.
            wheels.Add(new AGXWheelGraphicsPair(w));
            NetGameObjectUtils.AddNetChild(gameObject, w.gameObject, false);
        }
    }

    #region Unity Callbacks

    protected override void DefaultConfiguration()
    {
        sendRate = 6;
    }

    protected override void NetStart()
    {
        // One default slot per wheel so RpcReceiveWheel can assign by index.
        for (int i = 0; i < wheels.Count; i++)
        {
            _tempPackages.Add(new WheelPackage());
        }

        // Without a vehicle service there is no ready event, so sending starts right away with
        // whatever constraints the pairs already hold.
        if (vehicleService.IsNull())
        {
            _isInitialized = true;
            return;
        }

        vehicleService.SubscribeVehicleReady(OnReady);
    }

    protected override void NetUpdate()
    {
        if (_isInitialized)
        {
            SendWheels(Time.timeSinceLevelLoad);
        }
    }

    /// <summary>
    /// Only remote copies animate here; the authority's wheels follow physics. Inside FixedUpdate,
    /// Time.deltaTime is the fixed step, so both clocks advance one physics tick per call.
    /// </summary>
    void FixedUpdate()
    {
        if (hasAuthority)
        {
            return;
        }

        _syncTime += Time.deltaTime;
        _deltaSyncTime += Time.deltaTime;

        Interpolate();
    }

    #endregion

    #endregion

    #region Interfaces Callbacks


    #endregion

    #region Public Methods



    #endregion

    #region Private Methods

    private void OnReady()
    {
        ConfigurableVehicle vehicle = GetComponentInParent<ConfigurableVehicle>();
        if (vehicle.IsNull())
        {
            return;
        }

        var steering = vehicle.GetInteriorComponent<SteerAxleAGX>();
        var powertrain = vehicle.GetInteriorComponent<PowerTrainAGX>();
        var brake = vehicle.GetInteriorComponent<BrakeSystemAGX>();

        // The wheels component must be a BasicWheelsAGX; a component of another type makes the
        // cast throw before the assertion runs.
        var wheels = (BasicWheelsAGX)vehicle.GetInteriorComponent<IWheels>();
        Assert.IsNotNull(wheels);

        if (wheels != null)
        {
            MainFillPhysicsWheels(wheels.WheelsAgx);
        }

        _isInitialized = true;
    }

    private void MainFillPhysicsWheels(WheelsAGX phyWheels)
    {
        List<WheelsAGX.WheelAGXComponents> wheelsPhysics = new List<WheelsAGX.WheelAGXComponents>();

        // Flattens axles in order, axle 0's wheels first, then axle 1's; physics wheel i is paired
        // with graphic wheel i, which needs at least as many graphic wheels as physics wheels.
        for (int i = 0; i < phyWheels.Axles.Count; i++)
        {
            for (int j = 0; j < phyWheels.Axles[i].Wheels.Count; j++)
            {
                wheelsPhysics.Add(phyWheels.Axles[i].Wheels[j]);
            }
        }

        if (wheelsPhysics.Count > 0)
        {
            for (int i = 0; i < wheelsPhysics.Count; i++)
            {
                wheels[i].SteerConstraint = wheelsPhysics[i].SteerConstraint;
                wheels[i].AngSpeedConstraint = wheelsPhysics[i].AngularConstraint;
            }
        }

        wheelsPhysics.Clear();
        wheelsPhysics = null;
    }

    protected virtual void SendWheels(float timeStamp)
    {
        for (int i = 0; i < wheels.Count; i++)
        {
            var angVel = wheels[i].AngSpeedConstraint.GetCurrentSpeed(Constraint.ControllerType.Primary);
            var angPos = wheels[i].AngSpeedConstraint.GetCurrentAngle(Constraint.ControllerType.Primary);

            // Wheels without a steering constraint report zero steer.
            float steerAngle = (wheels[i].SteerConstraint != null)
                ? wheels[i].SteerConstraint.GetCurrentAngle(Constraint.ControllerType.Primary)
                : 0;

            // Steer is sent already in degrees while angular position stays in radians;
            // SetWheelTransform converts only the position.
            CmdSendWheel(i, angPos, steerAngle * Mathf.Rad2Deg);
        }

        // Sent after the wheel commands of the same update to mark the end of one sample, with the
        // sender's timestamp.
        CmdFinishStream(timeStamp);
    }

    [Command(channel = 4)]
    protected void CmdSendWheel(int i, float angularPosition, float steerAngle)
    {
        // Runs on the server and relays the values to every client.
        RpcReceiveWheel(i, angularPosition, steerAngle);
    }

    [ClientRpc(channel = 4)]
    private void RpcReceiveWheel(int i, float angularPosition, float steerAngle)
    {
        //Skip logic if it is our local player
        if (!CanStartInterpolation() || hasAuthority)
        {
            return;
        }

        if (_tempPackages.Count <= i)
        {
            return;
        }

        // Velocity is not transmitted, so the slot stores zero.
        _tempPackages[i] = new WheelPackage(i, angularPosition, 0, steerAngle);
    }

    [Command(channel = 4)]
    protected void CmdFinishStream(float timeStamp)
    {
        RpcFinishStream(timeStamp);
    }

    [ClientRpc(channel = 4)]
    private void RpcFinishStream(float timeStamp)
    {
        //Skip logic if it is our local player
        if (hasAuthority)
        {
            return;
        }

        // The first finish only arms reception; the next stream becomes the first snapshot.
        if (!CanStartInterpolation())
        {
            _newPackage = true;
            return;
        }

        InterpolationPackage newPackage = new InterpolationPackage();
        newPackage.timeStamp = timeStamp;
        // Copies the buffer so later wheel RPCs do not change this snapshot.
        newPackage.packages = new List<WheelPackage>(_tempPackages);
        _timeLine.Push(newPackage);
        StartInterpolation();
    }

    private bool CanStartInterpolation()
    {
        // On non-authority clients ready is true whatever the initialization state, so the result
        // depends on _newPackage alone.
        bool ready = _isInitialized || !hasAuthority;
        return ready && _newPackage;
    }

    /// <summary>
    /// define two packages to interpolate
    /// </summary>
    private void StartInterpolation()
    {
        if (_interpolating)
        {
            return;
        }

        // Needs two snapshots: the newest popped becomes the target and the one below it the
        // start. Example: stamps 10.0 and 10.5 give a start clock of 9.67 with the default delay.
        if (_timeLine.Count < 2)
        {
            return;
        }

        _toPackage = _timeLine.Pop();
        _fromPackage = _timeLine.Pop();
        _syncTime = _fromPackage.timeStamp - _delay;

        //reset sync time
        _deltaSyncTime = 0f;

        //start
        _interpolating = true;
    }

    /// <summary>
    /// try change packages
    /// </summary>
    private void ChangePackage()
    {
        // sub turns positive once the clock passes the target stamp. Example: with start 10.0,
        // target 10.5 and clock from 9.67, that takes about 0.83 s, while the step reached 1 at
        // 0.5 s and the wheels have held the target pose since.
        var sub = _syncTime - _toPackage.timeStamp;
        if (sub > 0f && _timeLine.IsEmpty())
        {
            //stop interpolation if there isn't any package to consume
            _interpolating = false;
        }
        else if (sub > 0f && Math.Abs(_timeLine.Peek().timeStamp - _toPackage.timeStamp) > 0)
        {
            // Switches only when the next snapshot's stamp differs from the current target: the
            // overshoot carries into the new segment's elapsed time, the old target becomes the
            // start and the newest stacked snapshot the target.
            _deltaSyncTime = sub;

            _fromPackage = _toPackage;
            _toPackage = _timeLine.Pop();

            // Example: stamps 10.0 and 11.0 differ by 1.0, more than 0.5, so the start becomes the
            // next stacked snapshot and the clock restarts at its stamp minus the delay.
            if (_toPackage.timeStamp - _fromPackage.timeStamp > MaxDelay && !_timeLine.IsEmpty())
            {
                _fromPackage = _timeLine.Pop();
                _syncTime = _fromPackage.timeStamp - _delay;
            }

            // Whatever is left on the stack is dropped, so playback continues from the newest
            // snapshots instead of working through a backlog.
            _timeLine.Clear();
        }
    }

    private float GetStep()
    {
        float length = _toPackage.timeStamp - _fromPackage.timeStamp;
        // Fraction of the segment elapsed; for example, 0.25 s into a 0.5 s segment gives 0.5.
        // Mathf.Lerp clamps it to 0..1.
        return _deltaSyncTime / length;
    }

    private void Interpolate()
    {
        if (!_interpolating)
        {
            return;
        }

        ChangePackage();

        var step = GetStep();

        for (int i = 0; i < wheels.Count; i++)
        {
            // Both snapshots are indexed by wheel, since each holds one copied buffer slot per
            // wheel.
            var steer = Mathf.Lerp(_fromPackage.packages[i].SteerAngle, _toPackage.packages[i].SteerAngle, step);
            var pos = Mathf.Lerp(_fromPackage.packages[i].AngularPosition, _toPackage.packages[i].AngularPosition,
                step);

            SetWheelTransform(i, pos, steer, _syncTime - _fromPackage.timeStamp);
        }
    }

    private void SetWheelTransform(int index, float angPos, float steerAngle, float t)
    {
        float angPosDegrees = angPos * Mathf.Rad2Deg;

        // Spin goes on the local X axis and steer on Y, replacing the graphic's whole local
        // rotation each tick.
        wheels[index].GraphicWheel.localRotation = Quaternion.Euler(angPosDegrees, steerAngle, 0);
    }

    #endregion
}
