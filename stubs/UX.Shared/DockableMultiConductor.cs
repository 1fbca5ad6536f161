// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using Caliburn.Micro;

namespace TelveVo.UX.Shared
{
    /// <summary>Conductor of several screens shown in one dockable pane; the properties tell the host where to dock it.</summary>
    public abstract class DockableMultiConductor<T> : Conductor<T>.Collection.AllActive, IDockableScreen
        where T : class
    {
        public string PanelId { get; set; }
        public bool IsVisible { get; set; }
        public bool IsPinned { get; set; }
        public string ContextFilter { get; set; }
        public string TabGroupId { get; set; }
        public string SplitPaneId { get; set; }
        public int DesiredPanePosition { get; set; }
        public DesiredPaneLocation PaneLocation { get; set; }
        public Orientation PaneOrientation { get; set; }

        protected virtual void OnInitialize()
        {
        }

        protected virtual void OnDeactivate(bool close)
        {
        }

        protected override async Task OnInitializeAsync(CancellationToken cancellationToken)
        {
            await base.OnInitializeAsync(cancellationToken);
            OnInitialize();
        }

        protected override async Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            await base.OnDeactivateAsync(close, cancellationToken);
            OnDeactivate(close);
        }
    }
}
