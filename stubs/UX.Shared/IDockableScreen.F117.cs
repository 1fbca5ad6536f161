// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    public partial interface IDockableScreen
    {
        /// <summary>Where the host docks the screen's pane.</summary>
        DesiredPaneLocation PaneLocation { get; }

        /// <summary>Id of the split pane the screen's pane joins.</summary>
        string SplitPaneId { get; }
    }
}
