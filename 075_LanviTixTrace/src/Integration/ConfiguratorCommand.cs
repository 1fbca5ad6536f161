/*
 * Toggles the dock panel whose PanelId is "DockableConfigurator" and keeps this command's checked
 * state in step with it. The constructor hooks pane-closing events before the headless check, so
 * the close handler is attached even when the command does nothing else. Execute looks the panel
 * up by id on every call and publishes executing and executed messages around the change. In
 * between it gives the panel this command as its Command, sets visibility and enabled state,
 * brings the pane forward when showing, and records the new checked state. Initialize registers
 * the command under the "Trace Analyzer" ribbon site.
 */
using Caliburn.Micro;
using Infragistics.Windows.DockManager;
using Infragistics.Windows.DockManager.Events;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Trace.Integration
{
    [Export(typeof(IPlugin))]
    [Export(typeof(IActionItem))]
    [Export(typeof(IDiagramCommand))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class ConfiguratorCommand : ActionItem<bool>, IDiagramCommand
    {
        private readonly IApplication application;
        private readonly IDockAwareWindowManager dockAwareWindowManager;

        /// <summary>
        /// Panel found by the last Execute that succeeded; the close handler compares closing panes
        /// against it.
        /// </summary>
        private IDockableConfigurator dockableConfigurator;
        private bool isChecked;

        [ImportingConstructor]
        internal ConfiguratorCommand([Import] IApplication application) : base("TraceSettingsPlugin", Landalia.Trace.Ui.Properties.Resources.tooltip_settingPanel_header, Icons.IconNames.SettingsIcon, null, "ToggleButton", false, true)
        {
            dockAwareWindowManager = IoC.Get<IDockAwareWindowManager>();
            dockAwareWindowManager.DockPaneClosing += ConfiguratorPaneCloseRequested;
            this.application = application;

            // In headless mode executeAction, canExecute and the tooltip settings stay unassigned.
            if (application.IsInHeadlessMode)
            {
                return;
            }

            executeAction = Execute;
            ToolTipVisibility = Visibility.Visible;
            ToolTipHeader = Landalia.Trace.Ui.Properties.Resources.tooltip_settingPanel_header;
            ToolTipContent = Landalia.Trace.Ui.Properties.Resources.tooltip_settingsPanel_content;
            ToolTipHeaderSeparatorVisibility = Visibility.Hidden;
            ToolTipFooterSeparatorVisibility = Visibility.Hidden;

            ToolSize = ToolSizingMode.Double;

            canExecute = () => true;
        }

        /// <summary>
        /// Assigning a different value runs Execute, so a bound toggle shows or hides the panel; an
        /// equal value is ignored.
        /// </summary>
        public bool IsChecked
        {
            get => isChecked;
            set
            {
                if (isChecked == value)
                {
                    return;
                }

                Execute(value);
            }
        }

        /// <summary>
        /// Changes the stored state and raises change notification without running Execute, so the
        /// panel can report itself closed through its Command without reopening anything.
        /// </summary>
        public void UpdateIsChecked(bool isChecked)
        {
            this.isChecked = isChecked;
            NotifyOfPropertyChange(nameof(IsChecked));
        }

        public override void Execute(bool p1)
        {
            if (application.IsInHeadlessMode)
            {
                return;
            }

            // The lookup runs on every call; if no panel with this id exists or it is not an
            // IDockableConfigurator, nothing changes and IsChecked keeps its value.
            var dockWindow = dockAwareWindowManager.DockPanels.FirstOrDefault(p => p.PanelId == "DockableConfigurator") as IDockableConfigurator;

            if (dockWindow == null)
            {
                return;
            }

            dockableConfigurator = dockWindow;

            EventMng.Publish(new ActionItemExecutingMessage(this));

            // Giving the panel this command lets its OnDeactivate call UpdateIsChecked(false) back
            // on it.
            dockableConfigurator.Command = this;
            dockAwareWindowManager.SetScreenVisibility(dockableConfigurator, p1);

            // A changed IsEnabled makes the panel run OnActivate or OnDeactivate(true).
            dockableConfigurator.IsEnabled = p1;

            if (p1)
            {
                // Activates the visible pane bound to this panel to bring it forward; if none is
                // found, nothing happens.
                dockAwareWindowManager.DockManager.GetPanes(PaneNavigationOrder.VisibleOrder)
                    .FirstOrDefault(x => ReferenceEquals(x.DataContext, dockableConfigurator))
                    ?.Activate();
            }

            UpdateIsChecked(p1);

            EventMng.Publish(new ActionItemExecutedMessage(this));
        }

        /// <summary>
        /// Runs for every closing pane. Only the pane bound to the stored panel sets IsChecked to
        /// false, and that passes through Execute(false) to hide and disable the panel.
        /// </summary>
        private void ConfiguratorPaneCloseRequested(object sender, PaneClosingEventArgs e)
        {
            var pane = sender as Infragistics.Windows.DockManager.ContentPane;

            if (ReferenceEquals(pane?.DataContext, dockableConfigurator))
            {
                IsChecked = false;
            }
        }

        public void Initialize()
        {
            var registry = IoC.Get<ICommandRegistry>();
            var uxsetup = new UXSiteSetup
            {
                EntryId = Id,
                EntryCaption = Content,
                UXSiteCaption = "Trace Analyzer",
                UXSiteIdPath = "VcTabTeach/VcTraceAnalyzerPlugin",
                UXSiteType = UXSiteType.Application
            };

            registry.RegisterActionItem(this, uxsetup);
        }

        public void Exit()
        {
        }
    }
}
