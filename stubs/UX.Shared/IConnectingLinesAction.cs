// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>Shows or hides the host's connecting lines between components.</summary>
    public interface IConnectingLinesAction
    {
        void Execute(bool visible);
    }
}
