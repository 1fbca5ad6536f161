// Stand-in for the 3D host path snapper (part of the host program, not available here): only the members this code calls.
using System.Collections.Generic;
using TelveVo.Create3D;

namespace TelveVo.UX.PathSnapper
{
    /// <summary>A segment of a snapped path: its positions and properties.</summary>
    public partial interface ISnapperSegment : ISnapperPropertyContainer
    {
        IList<ISnapperPosition> Positions { get; }

        /// <summary>The path the segment belongs to.</summary>
        ISnapperPath Path { get; }
    }
}
