// Stand-in for the 3D host's path snapper (a host program, not available here): only the members this code calls.
namespace TelveVo.UX.PathSnapper
{
    /// <summary>A pipeline stage that changes the snapped path (its filtered segments) and the focused segment.</summary>
    public interface IPathFilter : IPathSnapperStage
    {
        void Filter(ISnapperPath path, ISnapperFocus snapperFocus);
    }
}
