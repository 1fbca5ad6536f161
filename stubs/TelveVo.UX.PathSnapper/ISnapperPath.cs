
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
