/*
 * A read-only view of one segment's connection areas, hosted as an editor control. The constructor
 * builds the data for the first view with connections hidden, creates the XAML elements and the
 * context menu, and then binds the view box to the data's areas. Refresh requests are debounced by
 * a one-shot timer whose callback rebuilds the data on the dispatcher thread. The context menu's
 * checkable item and the ViewMode property keep each other in step, and each real mode change
 * schedules one refresh. Clear can be called from any thread and detaches the areas synchronously
 * on the UI thread.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Syritia.Atom;
using BelneVel.Controls.ByteArea;
using BelneVel.Atoms.Device;
using BelneVel.SignalConnection.Common;
using BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.DataProvider;

namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Controls
{
    /// <summary>
    /// Interaction logic for SegmentEditBox.xaml.
    /// </summary>
    internal partial class SegmentEditBox : UserControl, Syritia.UIFramework.IEditorControl
    {
        private readonly IMpMediator mpMediator;
        private readonly Syritia.Components.ICommonResourceService2 resourceService;
        private readonly ISignalConnection signalService;
        private readonly SegmentViewData viewData;
        /// <summary>
        /// Created stopped (due time Infinite) and only armed by Refresh; its callback runs on a
        /// thread-pool thread, not the UI thread.
        /// </summary>
        private readonly Timer delayedRefreshTimer;

        private ConnectionsViewMode viewMode;
        /// <summary>
        /// Created by InitializeContextMenu; the ViewMode setter reads it, so ViewMode must not be
        /// set before the constructor has finished.
        /// </summary>
        private MenuItem connectionsViewMenu;

        public SegmentEditBox(IMpMediator mpMediator, Syritia.Components.ICommonResourceService2 resourceService, ISignalConnection signalService)
        {
            this.mpMediator = mpMediator;
            this.resourceService = resourceService;
            this.signalService = signalService;
            this.viewMode = ConnectionsViewMode.Hidden;

            this.delayedRefreshTimer = new Timer(DelayedRefresh, null, Timeout.Infinite, Timeout.Infinite);

            this.viewData = new SegmentViewData();
            this.viewData.Refresh(mpMediator.ProjectSettings.ConnectionMode, mpMediator.Project, signalService, viewMode);

            InitializeComponent();
            InitializeContextMenu();

            this.viewBox.Areas = viewData.Areas;
        }

        public event EventHandler IsModifiedChanged;

        /// <summary>
        /// Gets whether the content has been modified and needs to be saved.
        /// Implements the <see cref="Syritia.UIFramework.IEditorControl"/> interface
        /// </summary>
        public bool IsModified
        {
            // Editing is never tracked, so the host never sees unsaved changes.
            get { return false; }
        }

        public ConnectionsViewMode ViewMode
        {
            get
            {
                return this.viewMode;
            }

            set
            {
                // Changing IsChecked raises Checked or Unchecked, which re-enter this setter with
                // the same value. For example, setting Visible while the item is unchecked makes
                // the inner call store the mode and refresh, after which the outer call hits the
                // equality check and returns, giving one refresh.
                if (value == ConnectionsViewMode.Visible && !this.connectionsViewMenu.IsChecked)
                {
                    this.connectionsViewMenu.IsChecked = true;
                }
                else if (value == ConnectionsViewMode.Hidden && this.connectionsViewMenu.IsChecked)
                {
                    this.connectionsViewMenu.IsChecked = false;
                }

                if (this.viewMode == value)
                {
                    return;
                }

                this.viewMode = value;
                this.Refresh();
            }
        }

        public void NotifyContentPersistent()
        {
        }

        public void Refresh()
        {
            // throttle refresh requests, to avoid expensive multi-visual-state refreshes
            this.delayedRefreshTimer.Change(Timeout.Infinite, Timeout.Infinite); // cancel old calls
            // Each call restarts the 250 ms wait, so a burst of calls 100 ms apart produces one
            // rebuild 250 ms after the last call.
            this.delayedRefreshTimer.Change(250, Timeout.Infinite); // schedule new call
        }

        public void Clear()
        {
            if (this.Dispatcher.CheckAccess())
            {
                // The view box is detached before its data is cleared, so it never shows
                // half-cleared areas.
                this.viewBox.Areas = null;
                this.viewData.Clear();
            }
            else
            {
                // Invoke blocks until the UI thread has run the clear, so the caller sees it as
                // already done.
                this.Dispatcher.Invoke(() =>
                {
                    viewBox.Areas = null;
                    viewData.Clear();
                });
            }
        }

        private void InitializeContextMenu()
        {
            var menu = new ContextMenu();

            this.connectionsViewMenu = new MenuItem();
            this.connectionsViewMenu.IsCheckable = true;
            // IsChecked is set before the handlers are attached, so this start value does not
            // re-enter the ViewMode setter.
            this.connectionsViewMenu.IsChecked = this.ViewMode == ConnectionsViewMode.Visible;
            // The header text is looked up by resource key and is not hard-coded.
            this.connectionsViewMenu.Header = resourceService.GetString("Multiprog.ConnectionsViewMode");
            this.connectionsViewMenu.Checked += (s, e) => { this.ViewMode = ConnectionsViewMode.Visible; };
            this.connectionsViewMenu.Unchecked += (s, e) => { this.ViewMode = ConnectionsViewMode.Hidden; };
            menu.Items.Add(this.connectionsViewMenu);

            this.viewBox.ContextMenu = menu;
        }

        private void DelayedRefresh(object state)
        {
            // The mediator's connection mode and project are read when the timer fires, not when
            // Refresh was called.
            this.Dispatcher.Invoke(() =>
            {
                this.viewData.Refresh(this.mpMediator.ProjectSettings.ConnectionMode, this.mpMediator.Project, this.signalService, this.viewMode);
            });
        }
    }
}
