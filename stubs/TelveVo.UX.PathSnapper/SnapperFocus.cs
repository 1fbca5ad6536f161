// Stand-in for the 3D host path snapper (part of the host program, not available here): only the members this code calls.
using TelveVo.Create3D;

namespace TelveVo.UX.PathSnapper
{
    /// <summary>The segment the mouse is on, as found and as filtered, with the snap result.</summary>
    public partial class SnapperFocus : ISnapperFocus
    {
        public SnapperFocus(SnapResult snapResult)
        {
            SnapResult = snapResult;
        }

        public SnapResult SnapResult { get; }

        public ISnapperSegment OriginalFocusedSegment { get; set; }

        public ISnapperSegment FilteredFocusedSegment { get; set; }

        /// <summary>Sets the filtered focused segment back to a copy of the original one, so the filters start from what was found.</summary>
        public void Restore()
        {
            this.FilteredFocusedSegment = this.OriginalFocusedSegment == null
                ? null
                : SnapperSegment.CopyOf(this.OriginalFocusedSegment, null);
        }
    }
}
