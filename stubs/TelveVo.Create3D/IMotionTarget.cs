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
    }
}
