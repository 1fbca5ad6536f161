// Stand-in for the 3D host path snapper (part of the host program, not available here): only the members this code calls.
using System.Collections.Generic;
using TelveVo.Create3D;

namespace TelveVo.UX.PathSnapper
{
    /// <summary>A path the snapper built: its segments as found and as left after the path filters.</summary>
    public partial interface ISnapperPath : ISnapperPropertyContainer
    {
        IList<ISnapperSegment> OriginalSegments { get; }

        IList<ISnapperSegment> FilteredSegments { get; }

        /// <summary>Builds the filtered segments again from the original ones.</summary>
        void Restore();
    }
}
