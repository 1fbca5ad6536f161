// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    public partial interface IJoint : INamed
    {
        double Value { get; set; }
        IDegreeOfFreedom Dof { get; }
        JointType Type { get; }

        IRobotController Controller { get; }
        double MaxValue { get; set; }
        double MinValue { get; set; }

        /// <summary>Raised when the joint value changes.</summary>
        event EventHandler ValueChanged;

        double SoftMinValue { get; }

        double SoftMaxValue { get; }
    }
}
