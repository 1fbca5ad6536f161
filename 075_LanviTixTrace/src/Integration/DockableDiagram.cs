/*
 * Provides a dockable diagram pane, exported through MEF as an IDockableScreen, that lazily builds
 * a DiagramView bound to a DiagramViewModel sharing the trace messenger. The constructor takes the
 * dock manager from the IoC container, fixes the pane's layout settings and builds a LayoutAdapter
 * from the imported services. Setting IsEnabled drives activation: enabling calls OnActivate,
 * which listens for active-pane changes only once a view exists, and disabling calls OnDeactivate,
 * which stops listening and unchecks the associated command. When this pane becomes the active
 * one, keyboard focus moves into the view.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows.Input;
using Syritia.Components;
using Caliburn.Micro;
using Infragistics.Windows.DockManager;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using Landalia.Trace.Core;
using Landalia.Trace.Ui.View;
using Landalia.Trace.Ui.ViewModel;
using CommunityToolkit.Mvvm.Messaging;

namespace LanviTix.Trace.Integration
{
    [Export(typeof(IDockableScreen))]
    public class DockableDiagram : DockableScreen, IDockableDiagram
    {

        #region Properties
        public ICommandPanelAction ActionItem { get; set; }

        #endregion

        #region Non-Public Fields
        private readonly LayoutAdapter layoutAdapter;
        private DiagramView view;
        private readonly XamDockManager dockingManager;
        /// <summary>
        /// The view model and the layout adapter both receive this one messenger taken from the
        /// static Constants.Messenger.
        /// </summary>
        private readonly IMessenger messenger = Landalia.Trace.Core.Constants.Messenger;
        private bool isEnabled;
        #endregion

        #region Constructor

        [ImportingConstructor]
        public DockableDiagram([Import]IApplication application,
                               [Import]IRenderService renderService,
                               [Import]ISelectionManager selectionManager,
                               [Import]ISyritiaComponentFramework componentFramework,
                               [Import]LanviTix.ProgrammingCore.ISimulationControl simulationControl)
        {
            // If the lookup yields no window manager or it has no dock manager, the result is null
            // and construction fails, so the pane never exists without a dock manager to listen
            // to.
            XamDockManager dockManager = IoC.Get<IDockAwareWindowManager>()?.DockManager;
            if (dockManager == null)
            {
                throw new ArgumentException();
            }

            dockingManager = dockManager;
            SetUiParameter();
            layoutAdapter = new LayoutAdapter(messenger, application, renderService, selectionManager, componentFramework, simulationControl);
        }

        #endregion

        #region Non-Public Methods
        /// <summary>
        /// The context argument is ignored; the first call creates the view and its view model, and
        /// every later call returns that same instance.
        /// </summary>
        public override object GetView(object context = null)
        {
            if (view == null)
            {
                var viewModel = new DiagramViewModel(messenger);

                view = new DiagramView
                {
                    DataContext = viewModel
                };
            }

            return view;
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // The handler is attached only when GetView has already built the view and the pane is
            // enabled, so an activation that happens before GetView attaches nothing.
            if (view != null && IsEnabled)
                dockingManager.ActivePaneChanged += ActiveContentPaneChanged;
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            if (dockingManager != null)
            {
                dockingManager.ActivePaneChanged -= ActiveContentPaneChanged;
            }

            // Runs on every deactivation, including the one triggered by setting IsEnabled to
            // false, so the linked command is shown as unchecked.
            Command?.UpdateIsChecked(false);
        }

        private void ActiveContentPaneChanged(object sender,
            System.Windows.RoutedPropertyChangedEventArgs<ContentPane> e)
        {
            // NewValue is null when no pane is active, and the null-conditional then gives null,
            // which never equals this screen, so focus moves only when this screen's own pane
            // becomes active.
            if (view != null && e.NewValue?.DataContext == this)
            {
                Keyboard.Focus(view);
            }
        }
        #endregion

        #region ICommandViewModel implementations

        public string Title => DisplayName;
        public string Description => string.Empty;
        public string AssociatedCommandId => "TraceAnalyzerPlugin";
        /// <summary>
        /// Cancels only an action that exists and has not finished; with no action or a finished
        /// one this does nothing.
        /// </summary>
        public void Cancel()
        {
            var action = ActionItem;
            if (action != null && !action.ActionFinished)
            {
                ActionItem.CancelAction();
            }
        }

        /// <summary>
        /// Returns true when there is no action or it has already finished; otherwise the result
        /// comes from ApplyAction.
        /// </summary>
        public bool Apply()
        {
            var action = ActionItem;
            return action == null || action.ActionFinished || ActionItem.ApplyAction();
        }

        #endregion

        #region IDockableDiagram implementations 
        public bool IsAvailable { get; private set; }

        public IDiagramCommand Command { get; set; }
        #endregion

        #region IDiagramActive implementations

        public bool IsEnabled
        {
            get => isEnabled;
            set
            {
                // Returning early keeps a repeated assignment of the same value from running
                // OnActivate or OnDeactivate again.
                if (isEnabled == value)
                {
                    return;
                }

                // IsAvailable is only set here, so it always mirrors the enabled state.
                IsAvailable = isEnabled = value;
                if (isEnabled)
                {
                    OnActivate();
                }
                else
                {
                    OnDeactivate(true);
                }
            }

        }
        #endregion

        /// <summary>
        /// Called in the constructor before the layout adapter is created: a pinned, 480-high pane
        /// stacked below in horizontal orientation, placed in a named tab group, with the context
        /// filter "Teach" and its header text taken from the resources.
        /// </summary>
        private void SetUiParameter()
        {
            Height = 480.0;
            ContextFilter = "Teach";
            IsPinned = true;
            DesiredPanePosition = 25;
            TabGroupId = "Vc_B_TabGroup";
            DisplayName = Landalia.Trace.Ui.Properties.Resources.tooltip_diagramPanel_header;
            PaneOrientation = Orientation.Horizontal;
            PaneLocation = DesiredPaneLocation.StackBelow;
            PanelId = "DockableDiagram";
        }
    }
}
