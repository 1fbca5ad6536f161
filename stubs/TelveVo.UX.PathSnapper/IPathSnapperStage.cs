// Stand-in for the 3D host's path snapper (a host program, not available here): only the members this code calls.
namespace TelveVo.UX.PathSnapper
{
    /// <summary>One stage of a snapper pipeline (a path filter or a visualizer), run in the order of the stages.</summary>
    public interface IPathSnapperStage
    {
    }
}
