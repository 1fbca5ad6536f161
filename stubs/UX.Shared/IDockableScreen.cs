// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>A screen the host shows in a dockable pane.</summary>
    public partial interface IDockableScreen
    {
        string PanelId { get; }
        bool IsVisible { get; set; }

        /// <summary>Where the host docks the screen's pane.</summary>
        DesiredPaneLocation PaneLocation { get; }

        /// <summary>Id of the split pane the screen's pane joins.</summary>
        string SplitPaneId { get; }
    }
}
