// Stand-in for the 3D host's shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    public interface IShell
    {
        bool IsInteractionAllowed { get; set; }

        /// <summary>The icon of the host's main window.</summary>
        object ApplicationTaskBarIcon { get; }
    }
}
