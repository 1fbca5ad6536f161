// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    /// <summary>A position of a schema path.</summary>
    public partial interface ISchemaPositionFrame : IPositionFrame
    {
        IList<double> InternalJointValues { get; }

        /// <summary>Whether the frame is one of the path's reference positions.</summary>
        bool IsReference { get; }

        /// <summary>The indices of the frame in the path (the first is its position in the sequence).</summary>
        int[] GetCombinedPositions();
    }
}
