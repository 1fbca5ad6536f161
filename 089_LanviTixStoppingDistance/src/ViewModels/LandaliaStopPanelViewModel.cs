/*
 * Hosts the stopping-distance command panel as a shared, MEF-exported dockable screen that the
 * host framework finds and docks. Child view models are built lazily on first read, all around the
 * same service, and initialization wires host events, the lock condition, the display-name
 * property and each child's handlers. Opening shows the dock pane and loads the service; closing
 * asks the user through a helper, and only a confirmed close hides the pane, deactivates the
 * service and clears the enabled flag. The _closingConfirmed flag carries that answer between
 * IsEnabled, Close, Open and the visibility handler.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using Infragistics.Windows.DockManager;
using Infragistics.Windows.DockManager.Events;
using Landalia.Logging;
using LanviTix.StoppingDistance.ActionProperties;
using LanviTix.StoppingDistance.Commands;
using LanviTix.StoppingDistance.Service;
using LanviTix.Utils.LockConditions;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.StoppingDistance.ViewModels
{
    //This attribute creates a MEF Export which allows the framework to locate the panel and insert it into the main
    //GUI.
    // The ICommandViewModel interface is used a marker that tells the framework that the exported class is a command
    // panel ViewModel.
    // The IDockableScreen interface is needed so that docking/undocking of your panel can be handled by the
    // framework.
    [Export(typeof(ICommandViewModel))]
    [Export(typeof(IDockableScreen))]
    [Export(typeof(ILandaliaStopPanelViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class LandaliaStopPanelViewModel : DockableMultiConductor<Screen>, ILandaliaStopPanelViewModel
    {
        private readonly IApplication _application;
        private readonly IApplicationContext _applicationContext;
        private readonly ILogger logger;
        /// <summary>
        /// Both handlers are kept in fields so that RemoveHandlers can unsubscribe the exact
        /// delegate instances that AppendHandlers added.
        /// </summary>
        private readonly PropertyChangedEventHandler _delegateChangeDisplayName;
        private readonly EventHandler _delegateStopPanelEnabled;
        private readonly IStoppingDistanceService _service;
        private readonly IDockAwareWindowManager _windowManager;
        private ActivateCalculationViewModel _activateCalculationView;
        /// <summary>
        /// True at start and after a confirmed close, false after the user cancels a close; Open
        /// loads the service only when it is true, and the visibility handler reopens the pane only
        /// when it is false.
        /// </summary>
        private bool _closingConfirmed;
        private DeviationPathVisViewModel _deviationPathVisView;
        private HowToViewModel _howToView;
        private bool _isEnabled;
        private ResetExecuteViewModel _resetExecuteView;
        private SimuConfigViewModel _simuConfigView;
        private StopTypeViewModel _stopTypeView;
        private StoreParameterViewModel _storeParameterView;
        private SweptVolumeViewModel _sweptVolumeView;

        [ImportingConstructor]
        public LandaliaStopPanelViewModel([Import] IStoppingDistanceService stoppingDistanceService,
            [Import] IDockAwareWindowManager windowManager, [Import] IApplication application,
            [Import] IApplicationContext applicationContext)
        {
            logger = LoggerFactory.GetLogger<LandaliaStopPanelViewModel>();

            _application = application;
            _applicationContext = applicationContext;
            _service = stoppingDistanceService;
            _windowManager = windowManager;

            // Notifying StopPanelLock makes bindings re-read the lock condition whenever its
            // reasons change.
            _delegateStopPanelEnabled = delegate { NotifyOfPropertyChange(nameof(StopPanelLock)); };
            // The title follows the service's display-name property and falls back to the resource
            // text when that property has no value.
            _delegateChangeDisplayName = delegate
            {
                DisplayName = _service.ServiceProperties.GetValue(StoppingDistanceProperties.DisplayName,
                    Properties.Resources.LandaliaStopService);
            };

            // Initial docking settings read by the host: the pane starts hidden and pinned, on the
            // left, vertical, at position 0 of its tab group.
            PaneOrientation = Orientation.Vertical;
            ContextFilter = "Teach";
            IsPinned = true;
            IsVisible = false;
            PanelId = nameof(LandaliaStopPanelViewModel);
            PaneLocation = DesiredPaneLocation.Left;
            TabGroupId = "Vc_R_TabGroup";
            DesiredPanePosition = 0;
            SplitPaneId = string.Empty;
            DisplayName = Properties.Resources.LandaliaStopService;

            // Starting as true lets the first Open call load the service.
            _closingConfirmed = true;
        }

        public ICommandPanelAction ActionItem { get; set; }

        public string AssociatedCommandId => "LandaliaStopPanel";

        public string Description { get; set; }

        public string Title => Properties.Resources.LandaliaStopPanelHeading;

        // Required to let the framework know that the panel is available to be shown in a UX menu.
        public bool IsAvailable => IsEnabled;

        /// <summary>
        /// Setting this opens or closes the pane before the flag is stored; Close may be cancelled
        /// by the user, in which case the flag is kept, and ForceClose clears the backing field
        /// itself.
        /// </summary>
        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                if (value)
                {
                    Open();
                }
                else
                {
                    Close();
                    if (!_closingConfirmed)
                    {
                        return;
                    }
                }

                _isEnabled = value;
            }
        }

        public ActivateCalculationViewModel ActivateCalculationViewModel
        {
            get
            {
                // Each child is created once and reused, so the handlers added and removed later
                // always belong to the same instance.
                _activateCalculationView = _activateCalculationView ?? new ActivateCalculationViewModel(_service);
                return _activateCalculationView;
            }
        }

        public DeviationPathVisViewModel DeviationPathVisViewModel
        {
            get
            {
                _deviationPathVisView = _deviationPathVisView ?? new DeviationPathVisViewModel(_service);
                return _deviationPathVisView;
            }
        }

        public HowToViewModel HowToViewModel
        {
            get
            {
                _howToView = _howToView ?? new HowToViewModel(_service);
                return _howToView;
            }
        }

        /// <summary>
        /// Leaves 264 pixels of the virtual screen height free; for a height of 1080 this gives
        /// 816.
        /// </summary>
        public int MaxScreenHeight => (int)SystemParameters.VirtualScreenHeight - 264;

        public ResetExecuteViewModel ResetExecuteViewModel
        {
            get
            {
                // This child receives the panel itself so that its Close command goes through
                // Close and the user confirmation.
                _resetExecuteView = _resetExecuteView ?? new ResetExecuteViewModel(_service, this);
                return _resetExecuteView;
            }
        }

        public SimuConfigViewModel SimuConfigViewModel
        {
            get
            {
                _simuConfigView = _simuConfigView ?? new SimuConfigViewModel(_service);
                return _simuConfigView;
            }
        }

        public ILockCondition StopPanelLock => LandaliaStopPanelLockCondition.Instance;

        public StopTypeViewModel StopTypeViewModel
        {
            get
            {
                _stopTypeView = _stopTypeView ?? new StopTypeViewModel(_service);
                return _stopTypeView;
            }
        }

        public StoreParameterViewModel StoreParameterViewModel
        {
            get
            {
                _storeParameterView = _storeParameterView ?? new StoreParameterViewModel(_service);
                return _storeParameterView;
            }
        }

        public SweptVolumeViewModel SweptVolumeViewModel
        {
            get
            {
                _sweptVolumeView = _sweptVolumeView ?? new SweptVolumeViewModel(_service);
                return _sweptVolumeView;
            }
        }

        /// <summary>
        /// Subscribing twice would run each handler twice, so this is only reached through
        /// UpdateHandlers, which removes first; reading the child properties here also creates any
        /// child not built yet.
        /// </summary>
        private void AppendHandlers()
        {
            _application.LayoutClosing += Application_OnLayoutClosing;
            _windowManager.DockPaneClosing += WindowManager_OnDockPaneClosing;
            _windowManager.ScreenVisibilityChanged += WindowManager_OnScreenVisibilityChanged;

            StopPanelLock.RequerySuggested += _delegateStopPanelEnabled;
            _service.ServiceProperties.GetProperty(StoppingDistanceProperties.DisplayName).PropertyChanged +=
                _delegateChangeDisplayName;
            HowToViewModel.AppendHandlers();
            SimuConfigViewModel.AppendHandlers();
            StopTypeViewModel.AppendHandlers();
            SweptVolumeViewModel.AppendHandlers();
            DeviationPathVisViewModel.AppendHandlers();
            StoreParameterViewModel.AppendHandlers();
            ActivateCalculationViewModel.AppendHandlers();
        }

        /// <summary>
        /// When the layout closes while the panel is enabled, every lock reason is replaced by a
        /// single locked entry, subscribers are notified and the panel is closed without asking.
        /// Service geometries and the first simulation node list are cleared in every case, and any
        /// exception is logged rather than thrown.
        /// </summary>
        private void Application_OnLayoutClosing(object sender, LayoutClosingEventArgs e)
        {
            try
            {
                if (IsEnabled)
                {
                    var lockInfo = StopPanelLock.GetLockInfo();
                    lockInfo.Clear();
                    lockInfo.Add(Properties.Resources.StopPanelDisabledLayoutClosing, true);
                    StopPanelLock.RaiseRequerySuggested();

                    ForceClose();
                    // ForceClose leaves this flag alone, so it is set here to keep the visibility
                    // handler from reopening the pane.
                    _closingConfirmed = true;
                }

                _service.ClearGeometries();

                // The type test skips the clearing when the stored value is not a ListProperty or
                // its PropertyLists is empty.
                if (_service.ServiceProperties.GetValue(StoppingDistanceProperties.SimNodeProperty,
                    new EditorProperty()) is ListProperty property && property.PropertyLists.Count > 0)
                {
                    property.PropertyLists[0].List.Clear();
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
        }

        private void RemoveHandlers()
        {
            _application.LayoutClosing -= Application_OnLayoutClosing;
            _windowManager.DockPaneClosing -= WindowManager_OnDockPaneClosing;
            _windowManager.ScreenVisibilityChanged -= WindowManager_OnScreenVisibilityChanged;

            _service.ServiceProperties.GetProperty(StoppingDistanceProperties.DisplayName).PropertyChanged -=
                _delegateChangeDisplayName;
            StopPanelLock.RequerySuggested -= _delegateStopPanelEnabled;
            HowToViewModel.RemoveHandlers();
            SimuConfigViewModel.RemoveHandlers();
            StopTypeViewModel.RemoveHandlers();
            SweptVolumeViewModel.RemoveHandlers();
            DeviationPathVisViewModel.RemoveHandlers();
            StoreParameterViewModel.RemoveHandlers();
            ActivateCalculationViewModel.RemoveHandlers();
        }

        /// <summary>
        /// Removing before adding leaves one subscription per handler even if initialization runs
        /// again, because removing a delegate that was never added does nothing for ordinary
        /// events.
        /// </summary>
        private void UpdateHandlers()
        {
            RemoveHandlers();
            AppendHandlers();
        }

        /// <summary>
        /// Reacts only when the pane being closed belongs to this panel type, and goes through
        /// Close so the user can still cancel.
        /// </summary>
        private void WindowManager_OnDockPaneClosing(object sender, PaneClosingEventArgs e)
        {
            if (e.Source is ContentPane pane)
            {
                if (pane?.DataContext is LandaliaStopPanelViewModel)
                {
                    Close();
                }
            }
        }

        /// <summary>
        /// If the host hides this panel after the user cancelled a close, the pane is reopened;
        /// sender must be the panel itself for this to act.
        /// </summary>
        private void WindowManager_OnScreenVisibilityChanged(object sender, EventArgs e)
        {
            var viewModel = sender as LandaliaStopPanelViewModel;
            if (viewModel != null && !viewModel.IsVisible && !_closingConfirmed)
            {
                Open();
            }
        }

        /// <summary>
        /// Always reports success; the panel has no pending changes to commit.
        /// </summary>
        public bool Apply()
        {
            return true;
        }

        /// <summary>
        /// Runs the screen's deactivation hook with close set to true; ForceClose ends with this
        /// call.
        /// </summary>
        public void Cancel()
        {
            OnDeactivate(true);
        }

        public void Close()
        {
            // The helper asks the user; its answer is stored because Open and the visibility
            // handler read it later.
            _closingConfirmed = LandaliaStopPanelClosingHelper.IsClosingConfirmed();

            // If this property is true, it means the user did not cancel.
            if (_closingConfirmed)
            {
                ForceClose();
            }
            else
            {
                // A cancelled close re-checks the command so the toggle in the UI matches the
                // panel that stays open.
                Command?.UpdateIsChecked(true);
            }
        }

        /// <summary>
        /// Order: uncheck the command, hide the pane, deactivate the service, clear the backing
        /// field, then deactivate the screen. Writing _isEnabled directly rather than through
        /// IsEnabled avoids running Close again.
        /// </summary>
        private void ForceClose()
        {
            Command?.UpdateIsChecked(false);
            // When no pane is found yet, a null screen is passed to the window manager.
            _windowManager.SetScreenVisibility((IDockableScreen)Pane?.DataContext, false);
            _service.OnServiceDeactivate();
            _isEnabled = false;
            Cancel();
        }

        /// <summary>
        /// Shows the pane and brings its content pane to the front when the view is one; the
        /// service is loaded only after a confirmed close or on first open, not when reopening
        /// after a cancelled close.
        /// </summary>
        public void Open()
        {
            _windowManager.SetScreenVisibility((IDockableScreen)Pane?.DataContext, true);

            if (((ViewAware)((Pane?.DataContext) as Screen))?.GetView(null) is ContentPane contentPane)
            {
                contentPane.Activate();
            }

            if (_closingConfirmed)
            {
                _service.OnServiceLoaded();
            }
        }

        /// <summary>
        /// Looks up the first visible pane whose DataContext is this panel's interface; when none
        /// exists it asks the window manager to show this panel but still returns null for this
        /// call.
        /// </summary>
        private ContentPane Pane
        {
            get
            {
                var pane = _windowManager.DockManager?.GetPanes(PaneNavigationOrder.VisibleOrder)
                    .FirstOrDefault(x => x.DataContext is ILandaliaStopPanelViewModel);

                if (pane == null)
                {
                    _windowManager.ShowDockPanels(new System.Collections.Generic.List<IDockableScreen> { this });
                }

                return pane;
            }
        }

        // Needed if you need to take actions on the GUI tied to your panel. COMMAND PATTERN
        public ILandaliaStopPanelCommand Command { get; set; }

        /// <summary>
        /// Handlers are wired once the screen has initialized, after the base class setup.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            UpdateHandlers();
        }
    }
}
