// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    public partial interface IManipulationTarget
    {
        /// <summary>The objects (frames, nodes) the manipulator moves.</summary>
        IEnumerable<object> TargetObjects { get; }
    }
}
