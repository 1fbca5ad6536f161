// Stand-in for the 3D host's path snapper (a host program, not available here): only the members this code calls.
namespace TelveVo.UX.PathSnapper
{
    public partial class SnapperFocus
    {
        /// <summary>Sets the filtered focused segment back to a copy of the original one, so the filters start from what was found.</summary>
        public void Restore()
        {
            this.FilteredFocusedSegment = this.OriginalFocusedSegment == null
                ? null
                : SnapperSegment.CopyOf(this.OriginalFocusedSegment, null);
        }
    }
}
