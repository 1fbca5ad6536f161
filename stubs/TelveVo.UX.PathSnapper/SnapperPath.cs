// Stand-in for the 3D host's path snapper (a host program, not available here): only the members this code calls.
using System.Collections.Generic;
using System.Linq;
using TelveVo.Create3D;

namespace TelveVo.UX.PathSnapper
{
    /// <summary>A snapped path: the segments as found, the segments the pipeline's filters work on, and the path's properties.</summary>
    public class SnapperPath : ISnapperPath
    {
        public IList<ISnapperSegment> OriginalSegments { get; } = new List<ISnapperSegment>();

        public IList<ISnapperSegment> FilteredSegments { get; } = new List<ISnapperSegment>();

        public IList<ISnapperProperty> Properties { get; } = new List<ISnapperProperty>();

        /// <summary>Sets the filtered segments back to copies of the original ones, so the filters start from what was found.</summary>
        public void Restore()
        {
            this.FilteredSegments.Clear();
            foreach (ISnapperSegment segment in this.OriginalSegments.Where(s => s != null))
            {
                this.FilteredSegments.Add(SnapperSegment.CopyOf(segment, this));
            }
        }
    }
}
