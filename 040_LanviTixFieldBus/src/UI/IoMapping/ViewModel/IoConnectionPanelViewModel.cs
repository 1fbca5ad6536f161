/*
 * Shows the connections of the bus node or signal last selected in the left or right tree panel,
 * and supplies the context menu that acts on them. A tuple message from the event aggregator
 * carries the sending tree panel and its selection. Handle empties the list, then ignores other
 * panels and empty selections. Otherwise it asks the owning mapping view model's main connection
 * manager for the connections of the first selected item, wraps each one and drops duplicates by
 * SelectionIdentification. A NoSimComponents event only empties the list, and each accepted change
 * to SelectedDataItems re-evaluates every context menu command.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Syritia.UIFramework;
using Caliburn.Micro;
using LanviTix.FieldBus.Enum;
using LanviTix.FieldBus.Interfaces;
using LanviTix.FieldBus.UI.IoMapping.Interface;
using LanviTix.FieldBus.UI.IoMapping.ViewModel.Command.ContextMenu;
using LanviTix.FieldBus.UI.IoMapping.ViewModel.Selection;
using LanviTix.FieldBus.UI.IoMapping.ViewModel.Wrapper;
using TelveVo.UX.Shared;

namespace LanviTix.FieldBus.UI.IoMapping.ViewModel
{
    internal partial class IoConnectionPanelViewModel : PropertyChangedBase, IIoConnectionPanelViewModel,
        IHandle<System.Tuple<IIoTreePanelViewModel, ISelectionWrapper<ITreeNodeWrapper>[]>>, IHandle<EventType>
    {
        #region Fields

        private readonly IIoMappingViewModel ioMappingViewModel;
        private List<IActionItem> contextMenuCommands;
        private object[] selectedDataItems;

        #endregion

        #region Constructors

        public IoConnectionPanelViewModel(IEventAggregator eventAggregator, IIoMappingViewModel ioMappingViewModel)
        {
            this.ioMappingViewModel = ioMappingViewModel;
            PanelPositionType = PanelPositionType.BottomPanel;
            // Subscribing registers this instance for both message types it handles, so messages
            // published before construction are not seen.
            eventAggregator.Subscribe(this);
        }

        #endregion

        #region Events
        public void Handle(EventType message)
        {
            if (message == EventType.NoSimComponents)
            {
                ClearNodes();
            }
        }

        #endregion
        public ObservableCollection<IConnectionWrapper> Connections { get; } =
            new ObservableCollection<IConnectionWrapper>();

        public void Handle(System.Tuple<IIoTreePanelViewModel, ISelectionWrapper<ITreeNodeWrapper>[]> message)
        {
            // Clearing comes first, so a selection from another panel or an empty selection leaves
            // the list empty instead of still showing the previous item's connections.
            ClearNodes();
            if (message.Item1.PanelPositionType != PanelPositionType.LeftPanel &&
                message.Item1.PanelPositionType != PanelPositionType.RightPanel)
            {
                return;
            }

            if (message.Item2 == null || !message.Item2.Any())
            {
                return;
            }

            // Only the first selected item is used, and a node is tried before a signal; data that
            // is neither leaves the list empty.
            var tree = message.Item2[0].SelectionObject.Data as Interfaces.INode;
            if (tree != null)
            {
                InitConnectionForBusNode(tree, message.Item1);
                return;
            }


            var signal = message.Item2[0].SelectionObject.Data as Interfaces.ISignal;
            if (signal != null)
            {
                InitConnectionsForSignal(signal, message.Item1);
            }
        }

        public object[] SelectedDataItems
        {
            get
            {
                return selectedDataItems;
            }
            set
            {
                // The update is skipped when the new array has the same length and each old item's
                // SelectionIdentification appears in it, e.g. old [A,B] and new [B,A] return
                // early, while new [A,C] is stored. Both arrays are cast to IConnectionWrapper, so
                // items of another type raise InvalidCastException from Cast.
                if (selectedDataItems != null && value != null && selectedDataItems.Length == value.Length &&
                    selectedDataItems.Cast<IConnectionWrapper>()
                        .All(x => value.Cast<IConnectionWrapper>().Any(y => x.SelectionIdentification == y.SelectionIdentification)))
                {
                    return;
                }

                selectedDataItems = value;

                NotifyOfPropertyChange(() => SelectedDataItems);
                // Commands read their enabled state from the selection, so they are re-evaluated
                // only after an accepted change.
                ContextMenuCommands.ForEach(x => x.EvaluateCanExecute());
            }
        }
        public PanelPositionType PanelPositionType { get; }

        /// <summary>
        ///     There is no reason to create more than one instance of connections for one bus node, because in singular bus node
        ///     selection.
        ///     Otherwise there is no difference between bus node or signal. The bus node has already connections, or the signal
        ///     has it.
        /// </summary>
        /// <param name="node"></param>
        public void InitConnectionForBusNode(INode node, IIoTreePanelViewModel ioTreePanelViewModel)
        {
            if (node == null)
            {
                return;
            }

            // Each connection is wrapped together with the main connection manager and passed
            // through AddConnection, which drops duplicates.
            ioMappingViewModel.MainConnectionManager.GetConnections(ioTreePanelViewModel.PanelPositionType, node)
                .ForEach(x => AddConnection(new ConnectionWrapper(x, ioMappingViewModel.MainConnectionManager)));
        }

        public void ClearNodes()
        {
            Connections.Clear();
            // The field is set directly rather than through the property, so clearing raises no
            // change notification and leaves the command states as they were.
            selectedDataItems = new object[0];
        }

        /// <summary>
        /// The list is built on first read with a single command bound to the mapping view model,
        /// and later reads return that same list.
        /// </summary>
        public IList<IActionItem> ContextMenuCommands =>
            contextMenuCommands ?? (contextMenuCommands = new List<IActionItem>
            {
                new DisconnectSignalsCommand(ioMappingViewModel)
            });

        #region Methods

        private void AddConnection(IConnectionWrapper connectionWrapper)
        {
            // Duplicates are found by SelectionIdentification with a linear scan, so the first
            // wrapper added for an identification is the one kept.
            if (Connections.All(connection =>
                connection.SelectionIdentification != connectionWrapper.SelectionIdentification))
            {
                Connections.Add(connectionWrapper);
            }
        }
        private void InitConnectionsForSignal(Interfaces.ISignal signal, IIoTreePanelViewModel ioTreePanelViewModel)
        {
            // This has no null check of its own; the only caller passes a signal that has already
            // passed an `as` cast and a null test.
            ioMappingViewModel.MainConnectionManager.GetConnections(ioTreePanelViewModel.PanelPositionType,signal)
                .ForEach(x => AddConnection(new ConnectionWrapper(x, ioMappingViewModel.MainConnectionManager)));
        }

        #endregion
    }
}
