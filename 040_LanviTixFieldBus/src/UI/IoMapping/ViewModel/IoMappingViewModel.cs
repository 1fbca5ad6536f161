/*
 * Hosts the IO mapping editor as a dockable bottom pane that owns two tree panels (left and right)
 * and a connection panel. It keeps two collections in step with the application: the controller
 * view models, built from its sim components, and the field bus provider factories, taken from the
 * connection manager provider. UpdateUi rebuilds the controllers and then refreshes the factories.
 * That refresh picks a default factory, refreshes both tree panels' selected controller and clears
 * the property selection. Every EventTypeArgs flags the content as changed, and a component
 * removal while the pane is visible triggers a rebuild. Closing a layout also rebuilds, and
 * Dispose detaches the layout handler and disposes the sim element observer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Caliburn.Micro;
using LanviTix.CellDiagram.Extension;
using LanviTix.CellDiagram.Util;
using LanviTix.FieldBus.Enum;
using LanviTix.FieldBus.Implementation;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.Properties;
using LanviTix.FieldBus.Sim.Implementation;
using LanviTix.FieldBus.UI.IoMapping.Interface;
using LanviTix.FieldBus.UI.IoMapping.View;
using LanviTix.FieldBus.UI.IoMapping.ViewModel.Command;
using LanviTix.FieldBus.UI.IoMapping.ViewModel.Command.ContextMenu;
using LanviTix.FieldBus.UI.IoMapping.ViewModel.Selection;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.FieldBus.UI.IoMapping.ViewModel
{
    internal sealed partial class IoMappingViewModel : DockableScreen, IIoMappingViewModel, IDisposable, IHandle<EventTypeArgs>, IDocumentContent
    {
        #region Constructors

        public IoMappingViewModel(IMessageService messageService, IEventAggregator eventAggregator,
            IConnectionManagerProvider managerProvider, ISelectionManager selectionManager,
            IApplication application, IMainConnectionManager mainMainConnectionManager,
            IPlugAndPlayHelper plugAndPlayHelper, ISignalMapViewModel signalMapViewModel, Syritia.Components.ISyritiaComponentFramework componentFramework)
        {
            MainConnectionManager = mainMainConnectionManager;
            this.eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
            this.managerProvider = managerProvider ?? throw new ArgumentNullException(nameof(managerProvider));
            this.selectionManager = selectionManager ?? throw new ArgumentNullException(nameof(selectionManager));
            this.application = application ?? throw new ArgumentNullException(nameof(application));
            // Dispose detaches this handler; while it is attached, the application's event holds a
            // reference to this view model.
            this.application.LayoutClosed += OnLayoutClosed;

            DisplayName = Resource.Show_IOInterconnectionEditor;
            PaneOrientation = System.Windows.Controls.Orientation.Vertical;
            IsPinned = false;
            IsVisible = false;
            PaneLocation = DesiredPaneLocation.BottomPane;
            // With PaneLocation set to BottomPane, the interpolation yields
            // "VcBottomPaneSplitPane".
            SplitPaneId = $"Vc{PaneLocation}SplitPane";
            DesiredPanePosition = 0;
            PanelId = $"{nameof(IoMappingViewModel)}";
            ContextFilter = "None";
            // Each tree panel gets this instance and its own position. The connection panel
            // accepts selections only from the left and right positions.
            IoTreePanelLeft = new IoTreePanelViewModel(eventAggregator, messageService, this,
                Selection.PanelPositionType.LeftPanel, selectionManager, application, plugAndPlayHelper);
            IoTreePanelRight = new IoTreePanelViewModel(eventAggregator, messageService, this,
                Selection.PanelPositionType.RightPanel, selectionManager, application, plugAndPlayHelper);
            // The connection panel subscribes itself to the same aggregator in its own
            // constructor.
            IoConnectionPanel = new IoConnectionPanelViewModel(eventAggregator, this);
            observer = new SimElementObserver(eventAggregator, application, signalMapViewModel,componentFramework);
            eventAggregator.Subscribe(this);
        }
        #endregion

        #region Properties, Indexers
        public ObservableCollection<IControllerViewModel> Controllers { get; } = new ObservableCollection<IControllerViewModel>();
        public BindableCollection<IFieldBusProviderFactory> FieldBusProvidersFactories { get; } = new BindableCollection<IFieldBusProviderFactory>();


        public void Dispose()
        {
            application.LayoutClosed -= OnLayoutClosed;
            observer?.Dispose();
        }

        public IFieldBusProviderFactory SelectedFieldBusProviderFactory
        {
            get => selectedFieldBusProviderFactory;
            // The setter publishes FieldBusProviderFactoryChanged and clears the property
            // selection even when the same factory is assigned again. Aggregator subscribers
            // therefore see the change before the property notification is raised.
            set
            {
                selectedFieldBusProviderFactory = value;
                eventAggregator.Publish(EventType.FieldBusProviderFactoryChanged);
                ClearPropertyDialog();
                NotifyOfPropertyChange(() => SelectedFieldBusProviderFactory);
            }
        }



        public IIoConnectionPanelViewModel IoConnectionPanel { get; }
        public IIoTreePanelViewModel IoTreePanelLeft { get; }
        public IIoTreePanelViewModel IoTreePanelRight { get; }
        public IMainConnectionManager MainConnectionManager { get; }
        public IFieldBusProvider SpecifiedFieldBusProvider { get; set; }
        public string ConnectIcon => Icons.IconNames.SingleConnection;

        /// <summary>
        /// Created on first read and reused afterwards, as are both signal commands below.
        /// </summary>
        public PanelSelectionHandler<IConnectionWrapper> ConnectionsSelectionHandler =>
            connectionsSelectionHandler ?? (connectionsSelectionHandler = new PanelSelectionHandler<IConnectionWrapper>());

        public ConnectSignalsCommand ConnectSignalsCommand =>
            connectSignalsCommand ?? (connectSignalsCommand = new ConnectSignalsCommand(this));

        /// <summary>
        ///     The purpose is to signal user that some changes occurs.
        /// </summary>
        public string ContentChangedMessage
        {
            get => contentChangedMessage;
            set
            {
                contentChangedMessage = value;
                NotifyOfPropertyChange(() => ContentChangedMessage);
            }
        }

        public string DisConnectIcon => Icons.IconNames.UnConnect;

        public DisconnectSignalsCommand DisconnectSignalsCommand =>
            disconnectSignalsCommand ??
            (disconnectSignalsCommand = new DisconnectSignalsCommand(this));

        /// <summary>
        /// True only for two or more factories; zero or one gives false. RefreshConManagers raises
        /// the notification for this property because the collection can change without a setter.
        /// </summary>
        public bool HasManyConnectionManagers => FieldBusProvidersFactories.Any() &&
                                                 FieldBusProvidersFactories.Count > 1; // more than one connection manager

        public bool IsEnable { get; set; }

        public string SelectedFieldBusProviderFactoryName => SelectedFieldBusProviderFactory?.Name;

        /// <summary>
        /// Both drag and drop flags read as true, and their setters discard any assigned value.
        /// </summary>
        public bool CanDropToDocumentHost
        {
            get => true;
            set { }
        }

        public bool CanDragFromDocumentHost
        {
            get => true;
            set { }
        }
        #endregion

        #region Methods

        public override object GetView(object context = null)
        {
            // The view is created once, bound to this instance, and returned for any context.
            return view ?? (view = new IoMappingView(this));
        }

        public void Handle(EventTypeArgs message)
        {
            // The changed message is set for every event before the filters below, so even an
            // event that causes no rebuild flags the content as changed.
            SetContentChangedMessage(Resource.IoMappingViewMsgContentHasBeenChanged);

            // A rebuild happens only when the pane is visible, the event is RemoveComponent, and
            // its data is an ISimComponent.
            if (!IsVisible || message.EventType != EventType.RemoveComponent ||
                !(message.Data is ISimComponent removeComponent))
            {
                return;
            }

            // The removed component is filtered out with Equals, so the rebuild leaves it out even
            // if SimComponents still returns it when this event arrives.
            var controllerVms = application.SimComponents()
                .Where(x => !x.Equals(removeComponent))
                .Select(x =>
                    new ControllerViewModel(application,
                        x)); // 'x' could be a 'ISimComponent' or 'Disposed' since IWrapper provides the info (IsDisposed())
            // UpdateUi refreshes the factories after the controllers are replaced, so the tree
            // panels refresh against the new controller list.
            UpdateUi(controllerVms); // first modify the controller ViewModels
        }

        #region Event Handler

        public void Initialize()
        {
            // Subscribes again, in addition to the subscription made in the constructor.
            eventAggregator.Subscribe(this);
        }

        private void OnLayoutClosed(object sender, LayoutClosedEventArgs e)
        {
            // A layout close rebuilds the controllers and factories from the application's current
            // sim components.
            UpdateUi();
        }
        #endregion
        public void ClearPropertyDialog()
        {
            // Clears the shared selection and then the changed message, so the pane returns to its
            // unchanged state.
            selectionManager.Clear();
            SetContentChangedMessage(null);
        }

        public void UpdateUi()
        {
            UpdateUi(application.SimComponents().Select(x => new ControllerViewModel(application, x)));
        }


        public void UpdateUi(IEnumerable<IControllerViewModel> controllerVms)
        {
            // Controllers is a get-only collection that is refreshed in place rather than
            // replaced, so bindings to it stay attached.
            UnionList<IControllerViewModel>.RefreshItems(Controllers, controllerVms);
            RefreshConManagers();
        }

        private void RefreshConManagers()
        {
            UnionList<IFieldBusProviderFactory>.RefreshItems(FieldBusProvidersFactories, managerProvider.Managers);

            if (FieldBusProvidersFactories.Any())
            {
                NotifyOfPropertyChange(() => FieldBusProvidersFactories);
                // If one the signal manager is not available(native signals aren't available without signal already) manually assign a new signalmanager.
                SelectedFieldBusProviderFactory = SelectedFieldBusProviderFactory ?? FieldBusProvidersFactories.FirstOrDefault();
                // Both tree panels refresh after a factory is chosen, so their controller
                // selection reflects the current factory.
                IoTreePanelLeft.RefreshSelectedController();
                IoTreePanelRight.RefreshSelectedController();
            }

            // These notifications and the final clear run even when there are no factories, so the
            // pane shows the empty state.
            NotifyOfPropertyChange(() => HasManyConnectionManagers);
            NotifyOfPropertyChange(() => SelectedFieldBusProviderFactoryName);
            ClearPropertyDialog();
        }

        private void SetContentChangedMessage(string message)
        {
            ContentChangedMessage = message;
        }
        #endregion

        #region Fields

        private readonly IApplication application;
        private readonly IEventAggregator eventAggregator;
        private readonly IConnectionManagerProvider managerProvider;
        /// <summary>
        /// The observer is created in the constructor and disposed in Dispose.
        /// </summary>
        private readonly SimElementObserver observer;
        private readonly ISelectionManager selectionManager;
        private ConnectSignalsCommand connectSignalsCommand;
        private PanelSelectionHandler<IConnectionWrapper> connectionsSelectionHandler;
        private string contentChangedMessage;
        private DisconnectSignalsCommand disconnectSignalsCommand;
        private IFieldBusProviderFactory selectedFieldBusProviderFactory;
        private IoMappingView view;

        #endregion
    }
}
