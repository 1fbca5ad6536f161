// Stand-in for the 3D host path snapper (part of the host program, not available here): only the members this code calls.
using TelveVo.Create3D;

namespace TelveVo.UX.PathSnapper
{
    /// <summary>Where the snapper's mouse focus is: the segment of the path as found.</summary>
    public partial interface ISnapperFocus
    {
        ISnapperSegment OriginalFocusedSegment { get; }

        /// <summary>The focused segment after the path filters ran.</summary>
        ISnapperSegment FilteredFocusedSegment { get; }

        /// <summary>What the snapper found under the mouse.</summary>
        SnapResult SnapResult { get; }

        /// <summary>Builds the filtered focused segment again from the original one.</summary>
        void Restore();
    }
}
