// Stand-in for the 3D host's path snapper (a host program, not available here): only the members this code calls.
namespace TelveVo.UX.PathSnapper
{
    /// <summary>A snapper of the host: the path it builds, where its focus is, and its pipeline.</summary>
    public interface IPathSnapper
    {
        ISnapperPath Path { get; }

        ISnapperFocus SnapperFocus { get; }

        IPathSnapperPipeline Pipeline { get; }
    }
}
