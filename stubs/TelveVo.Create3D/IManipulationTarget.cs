// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    /// <summary>What the host's jog/manipulation handle moves.</summary>
    public partial interface IManipulationTarget : IDisposable
    {
        bool IsHandleFixed { get; }

        Matrix TransformationInWorld { get; }

        Matrix ParentTransformationInWorld { get; }

        /// <summary>The objects (frames, nodes) the manipulator moves.</summary>
        IEnumerable<object> TargetObjects { get; }
    }
}
