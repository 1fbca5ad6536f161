// Stand-in for the 3D host's path snapper (a host program, not available here): only the members this code calls.
namespace TelveVo.UX.PathSnapper
{
    public partial interface ISnapperSegment
    {
        /// <summary>The path the segment belongs to.</summary>
        ISnapperPath Path { get; }
    }
}
