// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using Caliburn.Micro;

namespace TelveVo.UX.Shared
{
    /// <summary>Conductor of one active screen shown in a dockable pane; the properties tell the host where to dock it.</summary>
    public abstract class DockableConductorSingleActive<T> : Conductor<T>.Collection.OneActive, IDockableScreen
        where T : class
    {
        public string PanelId { get; set; }
        public bool IsVisible { get; set; }
        public bool IsPinned { get; set; }
        public string TabGroupId { get; set; }
        public int DesiredPanePosition { get; set; }
        public DesiredPaneLocation PaneLocation { get; set; }
        public Orientation PaneOrientation { get; set; }
        public double Width { get; set; }
    }
}
