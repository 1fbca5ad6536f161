/*
 * Backs one side (left or right) of the I/O mapping view: the tree of bus nodes and signals for
 * the chosen controller, the field bus provider and connection site behind that tree, and the
 * user's selection in it. Choosing a controller runs UpdateIoTreePanelContent, which builds the
 * provider (left panel only) and a new ConnectionSite. It then publishes an EventType, and Handle
 * reacts by reloading the nodes through LoadDataManager and restoring the selection saved for that
 * controller and side. The provider is stored on the shared IIoMappingViewModel, so the right
 * panel reuses whatever the left one put there. Selection changes go to the property dialog, are
 * saved per controller and panel, and are published as a tuple message.
 */
namespace LanviTix.FieldBus.UI.IoMapping.ViewModel
{
    using Caliburn.Micro;
    using global::Infragistics.Windows.DataPresenter;
    using global::Infragistics.Windows.DataPresenter.Events;
    using LanviTix.FieldBus.Enum;
    using LanviTix.FieldBus.Implementation;
    using LanviTix.FieldBus.Interfaces;
    using LanviTix.FieldBus.Properties;
    using LanviTix.FieldBus.Sim.Implementation;
    using LanviTix.FieldBus.UI.IoMapping.Interface;
    using LanviTix.FieldBus.UI.IoMapping.ViewModel.Command;
    using LanviTix.FieldBus.UI.IoMapping.ViewModel.Command.ContextMenu;
    using LanviTix.FieldBus.UI.IoMapping.ViewModel.Condition;
    using LanviTix.FieldBus.UI.IoMapping.ViewModel.Extension;
    using LanviTix.FieldBus.UI.IoMapping.ViewModel.Selection;
    using LanviTix.FieldBus.UI.IoMapping.ViewModel.Wrapper;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Data;
    using TelveVo.Create3D;
    using TelveVo.UX.Shared;
    using ISignal = LanviTix.FieldBus.Interfaces.ISignal;

    internal partial class IoTreePanelViewModel : PropertyChangedBase, IIoTreePanelViewModel, IHandle<EventType>
    {
        private readonly IApplication application;
        /// <summary>
        /// View over busNodes that the tree binds to through BusNodesCollection, so adding to or
        /// clearing busNodes shows in the tree.
        /// </summary>
        private readonly CollectionViewSource busNodesCollection;
        private readonly ObservableCollection<ITreeNodeWrapper> busNodes = new ObservableCollection<ITreeNodeWrapper>();
        private readonly IEventAggregator eventAggregator;
        private readonly IIoMappingViewModel ioMappingViewModel;
        private readonly IMessageService messageService;
        private readonly IPlugAndPlayHelper plugAndPlayHelper;
        private readonly ISelectionManager selectionManager;
        /// <summary>
        /// Backing field that InitFieldBusProviders also writes directly; that write raises no
        /// notifications and starts no reload, unlike the SelectedController setter.
        /// </summary>
        private IControllerViewModel selectedController;
        /// <summary>
        /// Current selection; ClearNodes resets it to an empty array directly, which skips the
        /// setter's notifications, saving and publishing.
        /// </summary>
        private object[] selectedDataItems;
        private PanelSelectionHandler<ITreeNodeWrapper> signalsSelectionHandler;

        public IoTreePanelViewModel(
            IEventAggregator eventAggregator,
            IMessageService messageService,
            IIoMappingViewModel ioMappingViewModel,
            PanelPositionType panelPositionType,
            ISelectionManager selectionManager,
            IApplication application,
            IPlugAndPlayHelper plugAndPlayHelper)
        {
            this.eventAggregator = eventAggregator;
            this.messageService = messageService;
            this.ioMappingViewModel = ioMappingViewModel;
            this.selectionManager = selectionManager;
            this.application = application;
            this.plugAndPlayHelper = plugAndPlayHelper;
            this.PanelPositionType = panelPositionType;

            // Subscribing makes Handle run for every published EventType, including the
            // ContentChanged this panel publishes itself when its controller changes.
            this.eventAggregator.Subscribe(this);

            this.busNodesCollection = new CollectionViewSource();
            this.busNodesCollection.Source = this.busNodes;

            // Both directions start enabled; the check boxes change this same instance, and the
            // next reload uses it.
            this.IoFilter = new IoFilter(isOutput: true, isInput: true);
        }

        /// <summary>
        /// Reloads for any EventType value, because the message itself is not inspected. The filter
        /// depends on the controllers chosen in both panels, so a change on either side can change
        /// what this side shows.
        /// </summary>
        public void Handle(EventType message)
        {
            var componentFilter = this.ioMappingViewModel.IoTreePanelLeft.SelectedController.GetComponentFilter(
                this.ioMappingViewModel.IoTreePanelRight.SelectedController,
                this.PanelPositionType);
            // ConnectionSite is null until InitFieldBusProviders has run with a non-null
            // controller.
            this.ConnectionSite?.Reset();
            this.LoadNodes(this.ioMappingViewModel.SelectedFieldBusProviderFactory, this.selectedController, componentFilter);

            // Rebuilds the selection from what was saved for this controller and side, mapping the
            // saved wrappers onto the freshly loaded nodes.
            var selection = new SelectionWrapperManipulation(this.busNodes).GetSelectedObjects(this.SignalsSelectionHandler
                .GetSelectionForPanel(this.selectedController, this.PanelPositionType));
            this.SelectedDataItems = selection;
        }

        public IConnectionSite ConnectionSite { get; private set; }

        public ISignalManager SignalManager => this.SpecifiedFieldBusProvider?.GetSignalManager();

        public object[] SelectedDataItems
        {
            get => this.selectedDataItems;
            set
            {
                // Treats the new selection as unchanged when the lengths match and every old
                // item's DisplayName occurs among the new ones, e.g. old [X, Y] and new [Y, X];
                // nothing is then notified, saved or published. The casts require every item to be
                // an ITreeNodeWrapper.
                if (this.selectedDataItems != null && value != null && this.selectedDataItems.Length == value.Length &&
                    this.selectedDataItems.Cast<ITreeNodeWrapper>().All(x =>
                        value.Cast<ITreeNodeWrapper>().Any(y => x.DisplayName == y.DisplayName)))
                {
                    return;
                }

                this.selectedDataItems = value;
                // A single selected item goes to the property dialog; any other count, including
                // zero, clears it.
                this.SetSelectionForPropertyDialog(this.selectedDataItems);
                this.NotifyOfPropertyChange(nameof(this.SelectedDataItems));
                // CountSignals is derived from the selection, so it is refreshed together with it.
                this.NotifyOfPropertyChange(nameof(this.CountSignals));
                this.SaveAndPublishSelectedItems(this.selectedDataItems);
            }
        }

        public PanelPositionType PanelPositionType { get; }

        /// <summary>
        /// Nodes are loaded for this.selectedController's key; controllerVm only decides whether
        /// loading happens, by having a non-empty Key.
        /// </summary>
        public void LoadNodes(IFieldBusProviderFactory selectedFieldBusProviderFactory, IControllerViewModel controllerVm, ComponentFilter componentFilter)
        {
            this.ClearNodes();

            if (!String.IsNullOrEmpty(controllerVm?.Key))
            {
                var dataItems = new LoadDataManager(this.eventAggregator, this, this.application)
                    .LoadData(selectedFieldBusProviderFactory, this.selectedController.Key, componentFilter, this.IoFilter);
                // LoadData is lazy, so enumerating it here is what actually builds the wrappers.
                dataItems.ForEach(this.busNodes.Add);
            }
        }

        public void ClearNodes()
        {
            this.busNodes.Clear();
            // Also empties the connection panel shown between the two trees.
            this.ioMappingViewModel.IoConnectionPanel.ClearNodes();
            this.selectedDataItems = Array.Empty<object>();
        }

        public IControllerViewModel SelectedController
        {
            get => this.selectedController;

            set
            {
                // Order matters: the provider and ConnectionSite must exist before ContentChanged
                // makes Handle load nodes through them.
                this.selectedController = value;
                this.UpdateIoTreePanelContent();
                this.eventAggregator.Publish(EventType.ContentChanged);
                if (this.selectedController != null)
                {
                    // Also makes the controller's sim component the application-wide selection; a
                    // null controller leaves that selection unchanged.
                    this.selectionManager.SetSelection(this.selectedController.SimComponent);
                }

                this.NotifyOfPropertyChange();
                // The available commands depend on whether the controller is a robot, so the menu
                // is re-read.
                this.NotifyOfPropertyChange(nameof(this.ContextMenuCommands));
            }
        }

        public void UpdateIoTreePanelContent()
        {
            var componentFilter = (this.ioMappingViewModel.IoTreePanelLeft?.SelectedController).GetComponentFilter(this.ioMappingViewModel.IoTreePanelRight?.SelectedController, this.PanelPositionType);

            // Only the left panel creates a provider; the right panel passes on whatever the left
            // stored in the shared SpecifiedFieldBusProvider, so the left needs updating first for
            // both sides to use the same provider.
            if (this.selectedController != null && this.PanelPositionType == PanelPositionType.Left)
            {
                UiServices.SetBusyState();
                this.SpecifiedFieldBusProvider = this.CreateFieldBusProvider(this.SelectedController, componentFilter);
            }

            // Runs with a null controller as well, and then only clears the nodes.
            this.InitFieldBusProviders(
                this.SpecifiedFieldBusProvider,
                this.SelectedController,
                componentFilter);
        }

        public void RefreshSelectedController()
        {
            // Re-selects the controller with the same Key from the current list, else the first
            // one, else null when the list is empty or missing. For example, if key A is selected
            // and still listed, A's instance from the list is chosen; if A was removed, the first
            // controller is chosen. Either way the setter runs, so the panel is fully rebuilt even
            // when the controller stays the same.
            this.SelectedController = this.Controllers?.FirstOrDefault(x => this.SelectedController != null && this.SelectedController.Key == x.Key)
                                      ?? this.Controllers?.FirstOrDefault();
        }

        public void InitFieldBusProviders(
            IFieldBusProvider fieldBusProvider,
            IControllerViewModel controller,
            ComponentFilter componentFilter)
        {
            // The shared provider is cleared and then set, so its final value is always
            // fieldBusProvider, even when that is null.
            this.ClearFieldBusProvider();

            this.SpecifiedFieldBusProvider = fieldBusProvider;

            // With no controller the previous ConnectionSite is kept and only the nodes are
            // cleared.
            if (controller == null)
            {
                this.ClearNodes();
                return;
            }

            // Sets the field only, so nothing is notified and no ContentChanged is published here.
            this.selectedController = controller;
            // A new signal manager and connection manager pair is built on each call, bound to
            // this controller's key.
            var simSignalManager = new SimSignalManager(this.application, controller.Key);
            var connectionManager = new SimConnectionManager(this.application,
                                                             this.eventAggregator,
                                                             this.plugAndPlayHelper,
                                                             simSignalManager,
                                                             new SimConnectLogicManager());

            this.ConnectionSite = new ConnectionSite(
                this.application,
                connectionManager,
                fieldBusProvider,
                this.PanelPositionType);

            // Hands the new site to the main connection manager under this panel's position.
            this.ioMappingViewModel.MainConnectionManager.UpdateProvider(this.PanelPositionType, this.ConnectionSite);
        }

        /// <summary>
        /// Gives each panel its own id, e.g. IoTreePanelLeft for the left one.
        /// </summary>
        public string AutomationId => $"IoTreePanel{this.PanelPositionType}";

        public ICollectionView BusNodesCollection => this.busNodesCollection.View;

        public IEnumerable<IActionItem> ContextMenuCommands
        {
            get
            {
                // The commands are created anew on every enumeration; with no controller, or one
                // that is not a robot, the menu is empty.
                if (this.SelectedController != null && this.SelectedController.IsRobot)
                {
                    yield return new GroupSignalsCommand(this.messageService, this);
                    yield return new UnGroupSignalsCommand(this.messageService, this);
                    yield return new SplitSignalsCommand(this.messageService, this);
                }
            }
        }

        public ObservableCollection<IControllerViewModel> Controllers => this.ioMappingViewModel.Controllers;

        public string CountSignals
        {
            get
            {
                // Returns null when nothing is selected or no selected item wraps an ISignal.
                if (this.SelectedDataItems != null && this.SelectedDataItems.Any() &&
                    this.SelectedDataItems.OfType<ITreeNodeWrapper>().Select(x => x.Data).OfType<ISignal>().Any())
                {
                    // Counts all selected items, signals or not, while the bit sum covers signals
                    // only: two signals of 8 and 1 bits plus a folder give 9 bits and 3 items.
                    var selectedItems = this.SelectedDataItems.Count();
                    var selectedSignals = this.SelectedDataItems.OfType<ITreeNodeWrapper>().Select(x => x.Data)
                        .OfType<ISignal>().Sum(x => x.Type.BitLength);

                    return string.Format(Resource.IoTreePanelCountSelectedSignals, selectedSignals,
                                         selectedItems);
                }

                return null;
            }
        }

        public bool IsInputChecked
        {
            get => this.IoFilter.Input;
            set
            {
                // Changing the filter does not reload the tree; ToggleIsInputChecked does that.
                this.IoFilter.Input = value;
                this.NotifyOfPropertyChange();
            }
        }

        public bool IsOutputChecked
        {
            get => this.IoFilter.Output;
            set
            {
                // Changing the filter does not reload the tree; ToggleIsOutputChecked does that.
                this.IoFilter.Output = value;
                this.NotifyOfPropertyChange();
            }
        }

        public PanelSelectionHandler<ITreeNodeWrapper> SignalsSelectionHandler
        {
            get
            {
                // Created on first use and never replaced, so the selections saved per controller
                // and panel persist across reloads.
                if (this.signalsSelectionHandler == null)
                {
                    this.signalsSelectionHandler = new PanelSelectionHandler<ITreeNodeWrapper>();
                }

                return this.signalsSelectionHandler;
            }
        }

        /// <summary>
        ///     Filter strategy.
        /// </summary>
        private IoFilter IoFilter { get; }

        /// <summary>
        /// Stored on the shared IIoMappingViewModel, so both panels read and write the same
        /// provider.
        /// </summary>
        private IFieldBusProvider SpecifiedFieldBusProvider
        {
            get => this.ioMappingViewModel.SpecifiedFieldBusProvider;
            set => this.ioMappingViewModel.SpecifiedFieldBusProvider = value;
        }

        public void RecordFilterDropDownPopulating(RecordFilterDropDownPopulatingEventArgs eventArgs)
        {
            var items = new List<FilterDropDownItem>();
            // Each of the three flag columns gets a pair of icon conditions (non-empty icon and
            // empty icon) in place of the default entries. The tree column gets an empty list, and
            // any other column keeps its default items.
            if (eventArgs.Field.Tag.ToString() == "IoTreePanelFieldIsConnected")
            {
                items.Add(new FilterDropDownItem(
                              new IconNotEmptyCondition(true),
                              Resource.IoTreePanelFieldConnectedFilter));
                items.Add(new FilterDropDownItem(
                              new IconEmptyCondition(true),
                              Resource.IoTreePanelFieldNotConnectedFilter));
            }
            else if (eventArgs.Field.Tag.ToString() == "IoTreePanelFieldIsHasSimulation")
            {
                items.Add(new FilterDropDownItem(
                              new IconNotEmptyCondition(true),
                              Resource.IoTreePanelFieldSimulatedFilter));
                items.Add(new FilterDropDownItem(
                              new IconEmptyCondition(true),
                              Resource.IoTreePanelFieldNotSimulatedFilter));
            }
            else if (eventArgs.Field.Tag.ToString() == "IoTreePanelFieldIsSafety")
            {
                items.Add(new FilterDropDownItem(
                              new IconNotEmptyCondition(true),
                              Resource.IoTreePanelFieldSafetyFilter));
                items.Add(new FilterDropDownItem(
                              new IconEmptyCondition(true),
                              Resource.IoTreePanelFieldNotSafetyFilter));
            }
            else if (eventArgs.Field.Tag.ToString() != "IoTreePanelFieldTree")
            {
                return;
            }

            // For the tree column, items is still empty at this point, so its drop-down ends up
            // with no entries; every handled column also loses the unique-value entries.
            eventArgs.DropDownItems.Clear();
            eventArgs.IncludeUniqueValues = false;
            eventArgs.DropDownItems.AddRange(items);
        }

        public void ToggleIsInputChecked(object sender)
        {
            // The bound property has already changed the filter; re-selecting the controller
            // reloads the tree with it.
            this.RefreshSelectedController();
        }

        public void ToggleIsOutputChecked(object sender)
        {
            this.RefreshSelectedController();
        }

        private void ClearFieldBusProvider()
        {
            this.SpecifiedFieldBusProvider = null;
        }

        /// <summary>
        /// Lazy, and empty for null input. Each item is paired with its parent's display name (null
        /// for a root) and its SelectionIdentification.
        /// </summary>
        private IEnumerable<ISelectionWrapper<ITreeNodeWrapper>> ConvertToSelectionWrapper(object[] selectedItems)
        {
            if (selectedItems == null)
            {
                yield break;
            }

            foreach (var selectedItem in selectedItems.Cast<ITreeNodeWrapper>())
            {
                yield return new SelectionWrapper<ITreeNodeWrapper>(
                    selectedItem.Parent?.DisplayName,
                    selectedItem.SelectionIdentification,
                    selectedItem);
            }
        }

        private IFieldBusProvider CreateFieldBusProvider(IControllerViewModel controller, ComponentFilter componentFilter)
        {
            // Returns null when there is no controller or no selected factory.
            IFieldBusProvider fieldBusProvider = null;
            if (controller != null)
            {
                fieldBusProvider = this.ioMappingViewModel.SelectedFieldBusProviderFactory?.CreateProvider(controller, componentFilter);
            }

            return fieldBusProvider;
        }

        private void SaveAndPublishSelectedItems(object[] selectedItems)
        {
            // The selection is converted once, so the saved and the published selection are the
            // same array.
            var message = Tuple.Create<IIoTreePanelViewModel, ISelectionWrapper<ITreeNodeWrapper>[]>(
                this,
                this.ConvertToSelectionWrapper(selectedItems).ToArray());

            this.SaveSignalSelection(message);
            // Published as a tuple rather than an EventType, so it does not trigger this panel's
            // Handle again.
            this.eventAggregator.Publish(message);
        }

        private void SaveSignalSelection(Tuple<IIoTreePanelViewModel, ISelectionWrapper<ITreeNodeWrapper>[]> message)
        {
            // Stored under the current controller and, through Item1, under this panel's own
            // position.
            this.SignalsSelectionHandler.SetSelectionForPanel(
                this.selectedController,
                message.Item1.PanelPositionType,
                message.Item2);
        }

        private void SetSelectionForPropertyDialog(object[] dataItems)
        {
            if (dataItems != null && dataItems.Length == 1)
            {
                this.selectionManager.SetSelection(dataItems[0], false);
            }
            else
            {
                this.selectionManager.Clear();
            }
        }
    }
}
