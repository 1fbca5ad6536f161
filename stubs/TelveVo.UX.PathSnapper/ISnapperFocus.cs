// Stand-in for the 3D host path snapper (part of the host program, not available here): only the members this code calls.
namespace TelveVo.UX.PathSnapper
{
    /// <summary>Where the snapper's mouse focus is: the segment of the path as found.</summary>
    public partial interface ISnapperFocus
    {
        ISnapperSegment OriginalFocusedSegment { get; }
    }
}
