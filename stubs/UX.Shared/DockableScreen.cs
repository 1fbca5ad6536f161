// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using Caliburn.Micro;
using System;

namespace TelveVo.UX.Shared
{
    /// <summary>Screen shown in a dockable pane; the properties tell the host where to dock it.</summary>
    public abstract partial class DockableScreen : Screen, IDockableScreen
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
        public double Height { get; set; }

        protected virtual void OnActivate()
        {
        }

        protected virtual void OnDeactivate(bool close)
        {
        }

        protected override async Task OnActivateAsync(CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);
            OnActivate();
        }

        protected override async Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            await base.OnDeactivateAsync(close, cancellationToken);
            OnDeactivate(close);
            Deactivated?.Invoke(this, new DeactivationEventArgs { WasClosed = close });
        }

        /// <summary>Width the host gives the pane when it docks the screen.</summary>
        public double Width { get; set; }

        /// <summary>The host's screen is of Caliburn.Micro 3: its deactivation event takes synchronous handlers.</summary>
        public new event EventHandler<DeactivationEventArgs> Deactivated;
    }
}
