// Stand-in for the 3D host's path snapper (a host program, not available here): only the members this code calls.
namespace TelveVo.UX.PathSnapper
{
    /// <summary>Turns the finished snapped path into the host's program (statements) when the snap is confirmed.</summary>
    public interface IPathCreator
    {
        void CreatePath(ISnapperPath path);
    }
}
