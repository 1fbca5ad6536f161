// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Windows.Controls;
using Caliburn.Micro;

namespace TelveVo.UX.Shared
{
    /// <summary>The host's view model of a dockable pane that shows one item at a time and where the pane docks.</summary>
    public class DockableConductorSingleActive<T> : Conductor<T>.Collection.OneActive, IDockableScreen
        where T : class
    {
        public string PanelId { get; set; }
        public bool IsVisible { get; set; }
        public DesiredPaneLocation PaneLocation { get; set; }
        public string TabGroupId { get; set; }
        public string SplitPaneId { get; set; }
        public int DesiredPanePosition { get; set; }
        public Orientation PaneOrientation { get; set; }
        public bool IsPinned { get; set; }
        public double Width { get; set; }
    }
}
