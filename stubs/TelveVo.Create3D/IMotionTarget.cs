// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    public partial interface IMotionTarget : IDisposable
    {
        IRobotController RobotController { get; }
        bool IsValid { get; }
        string BaseName { get; set; }
        string ToolName { get; set; }
        bool ExternalTcp { get; set; }
        bool UseJointValues { get; set; }
        int CurrentConfiguration { get; set; }
        int InternalJointCount { get; }
        int ExternalJointCount { get; }
        MotionType MotionType { get; set; }
        TargetMode TargetMode { get; set; }
        Matrix TargetMatrix { get; set; }
        IEnumerable<string> NamedBases { get; }
        IEnumerable<string> NamedTools { get; }
        double[] GetAllJointValues();
        double[] GetExternalJointValues();
        void SetAllJointValues(IEnumerable<double> values);
        void SetExternalJointValues(IEnumerable<double> values);

        IServoController RobotPositioner { get; }
        IEnumerable<IServoController> WorkpiecePositioners { get; }

        /// <summary>Sets the target from the position (with the statement's base and tool unless others are given).</summary>
        void FillTargetFromPosition(IPositionStatement statement, IPositionFrame position, IRobotFrame usedBase, IRobotFrame usedTool, bool useJointValues);

        /// <summary>Writes the target back into the position of the statement (its joint values too when asked).</summary>
        void FillPositionFromTarget(IPositionStatement statement, IPositionFrame position, bool writeJointValues);

        ConfigurationMode ConfigurationMode { get; set; }

        JointTurnMode JointTurnMode { get; set; }

        Matrix BaseMatrix { get; set; }

        Matrix ToolMatrix { get; set; }

        /// <summary>Whether the robot reaches the target.</summary>
        PositionStatus Status { get; }
    }
}
