/*
 * Works the same way as the configurator toggle, but targets the dock panel with PanelId
 * "DockableDiagram". The constructor throws ArgumentException when no window manager can be
 * resolved. It subscribes to pane closing before the headless check. Execute resolves the panel on
 * each call and exits quietly if it is absent. It wraps the change in executing and executed
 * messages, attaches itself as the panel's Command, then applies visibility and enabled state and
 * activates the pane when showing. Finally it updates IsChecked. Closing the diagram's pane sets
 * IsChecked to false, which hides it again through Execute.
 */
using Caliburn.Micro;
using Infragistics.Windows.DockManager;
using Infragistics.Windows.DockManager.Events;
using Landalia.Trace.Core;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Trace.Integration
{
    [Export(typeof(IPlugin))]
    [Export(typeof(IActionItem))]
    [Export(typeof(IDiagramCommand))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class DiagramCommand : ActionItem<bool>, IDiagramCommand
    {
        private readonly IApplication application;
        private readonly IDockAwareWindowManager dockAwareWindowManager;

        private bool isChecked;
        /// <summary>
        /// Remembered from the last Execute that succeeded so the close handler can tell which pane
        /// belongs to the diagram.
        /// </summary>
        private IDockableDiagram dockableDiagram;

        [ImportingConstructor]
        internal DiagramCommand([Import] IApplication application) : base("TraceAnalyzerPlugin", Landalia.Trace.Ui.Properties.Resources.tooltip_diagramPanel_header, Icons.IconNames.DiagramIcon, null, "ToggleButton", false, true)
        {
            this.application = application;
            dockAwareWindowManager = IoC.Get<IDockAwareWindowManager>() ?? throw new ArgumentException();
            dockAwareWindowManager.DockPaneClosing += DiagramPaneCloseRequested;

            // When headless, no execute action, can-execute delegate or tooltip is set up.
            if (application.IsInHeadlessMode)
            {
                return;
            }

            executeAction = Execute;
            ToolTipVisibility = Visibility.Visible;
            ToolTipHeader = Landalia.Trace.Ui.Properties.Resources.tooltip_diagramPanel_header;
            ToolTipContent = Landalia.Trace.Ui.Properties.Resources.tooltip_diagramPanel_content;
            ToolTipHeaderSeparatorVisibility = Visibility.Hidden;
            ToolTipFooterSeparatorVisibility = Visibility.Hidden;

            ToolSize = ToolSizingMode.Double;

            canExecute = () => true;
        }

        /// <summary>
        /// A new value goes through Execute, which shows the panel for true and hides it for false;
        /// repeating the current value does nothing.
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
        /// Updates state and notifies bindings only; the panel calls this through Command when it
        /// deactivates, which avoids re-running Execute.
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

            // Resolved by id each time, so a panel registered later is still found; a missing
            // panel leaves everything untouched.
            IDockableDiagram dockWindow = dockAwareWindowManager.DockPanels
                .FirstOrDefault(p => p.PanelId == "DockableDiagram") as IDockableDiagram;

            if (dockWindow == null)
            {
                return;
            }

            dockableDiagram = dockWindow;

            EventMng.Publish(new ActionItemExecutingMessage(this));

            // The panel keeps this reference so it can report back through UpdateIsChecked.
            dockableDiagram.Command = this;
            dockAwareWindowManager.SetScreenVisibility(dockableDiagram, p1);

            dockableDiagram.IsEnabled = p1;

            if (p1)
            {
                // Finds the visible pane whose DataContext is the diagram panel and activates it;
                // this is skipped when hiding.
                dockAwareWindowManager.DockManager.GetPanes(PaneNavigationOrder.VisibleOrder)
                    .FirstOrDefault(x => ReferenceEquals(x.DataContext, dockableDiagram))
                    ?.Activate();
            }

            UpdateIsChecked(p1);
            EventMng.Publish(new ActionItemExecutedMessage(this));
        }

        /// <summary>
        /// Ignores senders that are not ContentPane. A match on the stored diagram panel clears
        /// IsChecked, and that runs Execute(false).
        /// </summary>
        private void DiagramPaneCloseRequested(object sender, PaneClosingEventArgs e)
        {
            if (sender is ContentPane pane && ReferenceEquals(pane.DataContext, dockableDiagram))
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
