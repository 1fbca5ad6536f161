
namespace TelveVo.UX.PathSnapper
{
    /// <summary>Where the snapper's mouse focus is: the segment of the path as found.</summary>
    public partial interface ISnapperFocus
    {
        ISnapperSegment OriginalFocusedSegment { get; }
    }
}
