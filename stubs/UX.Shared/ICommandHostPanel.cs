// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>A panel of the host that shows a command's view.</summary>
    public interface ICommandHostPanel
    {
        ICommandViewModel ActiveViewItem { get; }

        void Cancel();
    }
}
