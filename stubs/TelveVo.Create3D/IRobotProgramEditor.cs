// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>A program editor of a robot executor, shown by the host in a dockable pane.</summary>
    public interface IRobotProgramEditor
    {
        IBehavior Executor { get; }
    }
}
