/*
 * A shared dockable screen with PanelId "DockableConfigurator", which the configurator command
 * finds and toggles. The constructor resolves the dock manager, applies the pane layout and
 * creates a palette manager on the shared messenger. The view and its view model are built lazily
 * on the first GetView. IsEnabled drives the lifecycle. Enabling runs OnActivate, which hooks
 * active-pane changes so the view gets keyboard focus when its pane becomes active. Disabling runs
 * OnDeactivate(true), which unhooks that handler and unchecks the owning Command. Apply and Cancel
 * forward to the optional ActionItem.
 */
using Caliburn.Micro;
using Infragistics.Windows.DockManager;
using LanviTix.Trace.View;
using Landalia.Trace.Core;
using Landalia.Trace.Ui;
using Landalia.Trace.Ui.Properties;
using Landalia.Trace.Ui.ViewModel;
using CommunityToolkit.Mvvm.Messaging;
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using ContentPane = Infragistics.Windows.DockManager.ContentPane;

namespace LanviTix.Trace.Integration
{
    [Export(typeof(IDockableScreen))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class DockableConfigurator : DockableScreen, IDockableConfigurator, ICommandViewModel
    {
        private ConfiguratorView view;
        /// <summary>
        /// The same messenger instance is passed to the palette manager and to the view model.
        /// </summary>
        private readonly IMessenger messenger = Landalia.Trace.Core.Constants.Messenger;
        private readonly XamDockManager dockingManager;
        private readonly ColorPaletteManager colorPaletteManager;
        private bool isEnabled;

        [ImportingConstructor]
        public DockableConfigurator(
            [Import] IApplication application,
            [Import] ICustomizationService customization,
            [Import] IRenderService renderService,
            [Import] ISelectionManager selectionManager)
        {
            // Throws ArgumentException if either the window manager or its DockManager is null.
            var dockAwareWindowManager = IoC.Get<IDockAwareWindowManager>() ?? throw new ArgumentException();
            dockingManager = dockAwareWindowManager.DockManager ?? throw new ArgumentException();
            SetUiParameter();
            colorPaletteManager = new ColorPaletteManager(messenger);
        }

        /// <summary>
        /// Creates the view once and returns the same instance afterwards; the context argument is
        /// not used.
        /// </summary>
        public override object GetView(object context = null)
        {
            return view ?? (view =
                new ConfiguratorView
                {
                    DataContext = new ConfiguratorViewModel(messenger)
                });
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            // Hooks focus handling only once a view exists and the panel is enabled, so an
            // activation before GetView adds no handler.
            if (view != null && IsEnabled)
            {
                dockingManager.ActivePaneChanged += ActiveContentPaneChanged;
            }
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);

            // Removing a handler that was never added is a no-op in C#, so this is harmless on any
            // deactivation.
            dockingManager.ActivePaneChanged -= ActiveContentPaneChanged;

            if (Command != null)
            {
                Command.UpdateIsChecked(false);
            }
        }

        private void ActiveContentPaneChanged(object sender, RoutedPropertyChangedEventArgs<Infragistics.Windows.DockManager.ContentPane> e)
        {
            // Moves keyboard focus only when the newly active pane is bound to this screen.
            if (view != null && e.NewValue != null && ReferenceEquals(e.NewValue.DataContext, this))
            {
                Keyboard.Focus(view);
            }
        }

        public ICommandPanelAction ActionItem { get; set; }

        public string Title => DisplayName;

        public string Description => string.Empty;

        public string AssociatedCommandId => "TraceSettingsPlugin";

        public void Cancel()
        {
            if (ActionItem != null && !ActionItem.ActionFinished)
            {
                ActionItem.CancelAction();
            }
        }

        /// <summary>
        /// Reports success when there is no action or it has already finished; otherwise it returns
        /// ApplyAction's result.
        /// </summary>
        public bool Apply()
        {
            return ActionItem == null || ActionItem.ActionFinished || ActionItem.ApplyAction();
        }

        public bool IsAvailable { get; private set; }

        public IDiagramCommand Command { get; set; }

        /// <summary>
        /// IsAvailable mirrors every change. Setting true runs OnActivate and false runs
        /// OnDeactivate(true); an unchanged value triggers neither.
        /// </summary>
        public bool IsEnabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value)
                {
                    return;
                }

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

        /// <summary>
        /// The pane starts pinned but hidden in the right-bottom tab group. PanelId is the string
        /// both commands search for.
        /// </summary>
        private void SetUiParameter()
        {
            PaneOrientation = Orientation.Vertical;
            ContextFilter = "Teach";
            IsPinned = true;
            IsVisible = false;
            PanelId = "DockableConfigurator";
            PaneLocation = DesiredPaneLocation.RightBottom;
            TabGroupId = "Vc_R_TabGroup";
            DesiredPanePosition = 25;
            SplitPaneId = string.Empty;
            DisplayName = Resources.tooltip_settingPanel_header;
        }
    }
}
