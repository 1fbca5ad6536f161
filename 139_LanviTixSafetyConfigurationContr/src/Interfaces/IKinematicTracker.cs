/*
 * Tracks each controller's robot kinematics: events for robot and external joint changes,
 * kinematic changes and world node changes, and joint DTOs looked up by interpolator axis number,
 * an int like ISafetyAxisDto.InterpolatorNumber.
 */
using System;
using System.Collections.Generic;
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration.Contracts.Interfaces
{
    public interface IKinematicTracker
    {
        event EventHandler<KinematicJointChangedEventArgs> ExternalKinematicJointChanged;

        event EventHandler<KinematicChangedEventArgs> KinematicChanged;

        event EventHandler<KinematicJointChangedEventArgs> RobotKinematicJointChanged;

        event EventHandler<RobotWorldNodeChangedEventArgs> RobotWorldNodeChanged;

        AxisJointDto GetAxisJointDto(int interpolatorAxisNumber, string controllerId);

        IRobot GetCurrentRobot(string controllerId);

        IEnumerable<AxisJointDto> GetExternalAxesJointDtos(string controllerId);

        IEnumerable<AxisJointDto> GetRobotAxesJointDtos(string controllerId);
    }
}
