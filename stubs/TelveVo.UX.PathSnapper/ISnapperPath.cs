// Stand-in for the 3D host path snapper (part of the host program, not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.UX.PathSnapper
{
    /// <summary>A path the snapper built: its segments as found and as left after the path filters.</summary>
    public partial interface ISnapperPath
    {
        IList<ISnapperSegment> OriginalSegments { get; }

        IList<ISnapperSegment> FilteredSegments { get; }
    }
}
