// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using TelveVo.Create3D.Rrs;
using System;
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    /// <summary>The robot's motion controller of the host's realistic robot simulation (RRS).</summary>
    public partial interface IRrsMotionController
    {
        /// <summary>Receives the interpolation data the controller sends while a motion runs.</summary>
        IRrsInterpolationDataReceiver InterpolationDataReceiver { get; set; }

        IRrsRobotInstance RrsRobotInstance { get; }

        event EventHandler<RrsEventOccurredEventArgs> EventOccurred;
        event EventHandler<TargetReachedEventArgs> TargetReached;
        int ModuleId { get; }
        int TargetCount { get; }
        bool AddEvent(IRrsEventSpecification eventSpecification);
        Tuple<bool, int> AddTarget(IRrsMotionTarget target);
        bool AddTrajectory(IRrsTrajectory trajectory);
        IRrsMotionTarget CreateTarget();
        bool RunMotion();
        void StartMotion();
        bool SetCartesianOrientationDynamics(double velocity, double acceleration, double deceleration, double swivelVelocity, double swivelAcceleration, double swivelDeceleration, bool expectMessage);
        bool SetCartesianPositionDynamics(double velocity, double acceleration, double deceleration, bool expectMessage);
        bool SetJointAccelerations(bool externalAxes, List<double> accelerations);
        bool SetJointSpeeds(bool externalAxes, List<double> speeds);
        void SetSpeedOverride(double speedOverride, bool becomesEffectiveAtNextTarget, bool synchronously);
        bool SetWeavingGroupParameter(int groupNumber, int parameterNumber, double value, out int statusCode);

        /// <summary>The RRS controller of the robot this motion controller moves.</summary>
        IRrsRobotController RobotController { get; }

        /// <summary>Whether the simulated robot in the cell follows the motion.</summary>
        bool AllowSimulationRobotUpdates { get; set; }

        /// <summary>Format of the interpolation data the controller sends.</summary>
        int InterpolationOutputFormat { get; set; }

        /// <summary>Removes every target added so far.</summary>
        void ClearTargets();
    }
}
