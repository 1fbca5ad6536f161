/*
 * Maps field-bus signals and connections for an I/O mapping UI onto a signal connection service,
 * and groups, splits and edits those signals. Initialize(controllerViewModel, componentFilter)
 * must run before the other members. It creates the InfoCache, resolves the connection and
 * mediator services and builds the TopologyMediator, and most members dereference these without a
 * null check. Reads go through UpdateConnectionList, which fills the cache only when it is not yet
 * initialized. Each mutating method ends in OnContentChanged, which clears the cache, reactivates
 * the controller whose name equals the controller key, and publishes SignalConnectionChanged so
 * listeners re-query.
 */
namespace LanviTix.FieldBus.Wov.Implementation
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Media.Imaging;
    using Syritia.Components;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.SignalConnection;
    using Caliburn.Micro;
    using CellDiagram.UI.Common.Image;
    using FieldBus.Interfaces;
    using Interfaces;
    using BelneVel.Atoms.Device;
    using BelneVel.SignalConnection.Common.KrcSpecific;
    using BelneVel.SignalConnection.Common.Obsolete;
    using BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.SignalManipulation;
    using BelneVel.VisualConfig.Mediator;
    using ProgrammingCore.Conversion;
    using Sim.Interfaces;
    using UI.IoMapping.Interface;
    using UI.IoMapping.ViewModel;
    using UI.IoMapping.ViewModel.Selection;
    using TelveVo.Create3D;
    using TelveVo.UX.Shared;
    using Wov.Implementation.Extension;
    using IConnection = LanviTix.FieldBus.Interfaces.IConnection;

    /// <summary>
    /// Exported to MEF as IFieldBusProvider with a shared creation policy, so one container hands
    /// out a single instance. GetSignalManager, GetNodeProvider and GetConnectionsManager return
    /// that same object under its other interfaces.
    /// </summary>
    [Export(typeof(IFieldBusProvider))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class WovConnectionManager : IFieldBusProvider, IPlugin, INodeProvider, IConnectionsManager, ISignalManager
    {
        private readonly ISyritiaComponentFramework componentFramework;
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Backing field for the Application property, which fills it on first use.
        /// </summary>
        private IApplication application;

        /// <summary>
        /// Only ComponentFilter.Controller makes UpdateConnectionList activate a device controller
        /// before it builds the cache.
        /// </summary>
        private LanviTix.FieldBus.Enum.ComponentFilter componentFilter;
        /// <summary>
        /// The controller's Key is compared with device controller names to choose the active
        /// controller, and its SimComponent supplies the root node icon.
        /// </summary>
        private IControllerViewModel controller;
        /// <summary>
        /// Holds the nodes and connections shown to the UI; every read and cleanup in this class
        /// goes through this instance.
        /// </summary>
        private InfoCache infoCache;
        private Syritia.SignalConnection.ISignalConnectionService signalConnectionService;
        private ISignalConnectMediatorService signalConnectMediatorService;
        private ITopologyMediator topologyMediator;

        [ImportingConstructor]
        public WovConnectionManager(
            [Import] ISyritiaComponentFramework componentFramework,
            [Import] IEventAggregator eventAggregator)
        {
            this.componentFramework = componentFramework;
            this.eventAggregator = eventAggregator;
        }

        /// <summary>
        /// The first access resolves IApplication through IoC.Get and stores it, so later accesses
        /// reuse the same instance.
        /// </summary>
        private IApplication Application => this.application ?? (this.application = IoC.Get<TelveVo.Create3D.IApplication>());

        /// <summary>
        /// A tech-packet signal is matched through the names taken from its KRC and FDT keys. Any
        /// other non-null signal matches connections whose A or B end has an identical
        /// SelectionIdentification (string.Equals is ordinal and case-sensitive). A null signal is
        /// not an ISimTechPacketSignal, so it reaches the last branch and gets every cached
        /// connection.
        /// </summary>
        public IEnumerable<IConnection> GetConnections(PanelPositionType panelPositionType, ISignal signal)
        {
            return signal is ISimTechPacketSignal simSignal
                       ? this.GetConnections(simSignal)
                       : signal != null
                           ? this.infoCache.Connections.Where(x =>
                               string.Equals(x.SignalA.SelectionIdentification, signal.SelectionIdentification)
                               || string.Equals(x.SignalB.SelectionIdentification, signal.SelectionIdentification))
                           : this.infoCache.Connections;
        }

        /// <summary>
        /// Only SignalsBusNode nodes can own signals here; any other node gets an empty list. The
        /// result is a copied list, so clearing the cache later does not change it.
        /// </summary>
        public IEnumerable<IConnection> GetConnections(PanelPositionType panelPositionType, INode node)
        {
            var result = new List<IConnection>();
            if (node is SignalsBusNode signalProvider)
            {
                result.AddRange(this.infoCache.Connections.Where(x => signalProvider.HasSignal(x.SignalA) || signalProvider.HasSignal(x.SignalB)));
            }

            return result;
        }

        /// <summary>
        /// If the left component is a KSS robot, the right component must be known to the
        /// controller as a device or option; otherwise the check fails before any signal is
        /// inspected. The signal-level decision comes from a new TechPacketConnectLogic built for
        /// each call.
        /// </summary>
        public bool CanConnectTechPacketAndFdtSignals(
            IEnumerable<ISignal> signalsLeft,
            IEnumerable<ISignal> signalsRight,
            ISimComponent simComponentLeft,
            ISimComponent simComponentRight)
        {
            if (simComponentLeft.IsKssRobot() && !this.controller.HasDeviceOrOption(simComponentRight.Name))
            {
                return false;
            }

            var signalLogic = new Implementation.SignalLogic.TechPacketConnectLogic(this.signalConnectionService, this.eventAggregator, this.Application);
            return signalLogic.CanConnectTechPacketAndFdtSignals(signalsLeft, signalsRight, simComponentLeft, simComponentRight);
        }

        /// <summary>
        /// Unlike the FDT variant, the device-or-option check applies whatever the left component
        /// is.
        /// </summary>
        public bool CanConnectTechPacketAndKrcSignals(IEnumerable<ISignal> signalsLeft, IEnumerable<ISignal> signalsRight, ISimComponent simComponentLeft, ISimComponent simComponentRight)
        {
            if (!this.controller.HasDeviceOrOption(simComponentRight.Name))
            {
                return false;
            }

            var signalLogic = new Implementation.SignalLogic.TechPacketConnectLogic(this.signalConnectionService, this.eventAggregator, this.Application);
            return signalLogic.CanConnectTechPacketAndKrcSignals(signalsLeft, signalsRight, simComponentLeft, simComponentRight);
        }

        /// <summary>
        /// The inputs are turned into lists once, so CanConnect and GroupSignals see the same
        /// snapshot. GroupSignals may replace one side with grouped signals before they are
        /// connected. Consolidation then runs in both directions, and the refresh runs only after a
        /// successful check.
        /// </summary>
        public void Connect(IEnumerable<ISignal> signalsLeft, IEnumerable<ISignal> signalsRight, ISimComponent simComponentLeft, ISimComponent simComponentRight)
        {
            var signalsLeftList = signalsLeft.ToList();
            var signalsRightList = signalsRight.ToList();
            if (!this.CanConnect(signalsLeftList, signalsRightList, simComponentLeft, simComponentRight))
            {
                return;
            }

            this.GroupSignals(signalsLeftList, signalsRightList, out var connectableSignalsLeft, out var connectableSignalsRight);

            this.signalConnectionService.ConnectSignals(connectableSignalsLeft, connectableSignalsRight, new System.Collections.Specialized.StringCollection());
            // Only the left component is passed, and it serves both consolidation directions.
            this.ConsolidateSignals(simComponentLeft, connectableSignalsLeft, connectableSignalsRight);
            this.OnContentChanged();
        }

        /// <summary>
        /// The tech-packet signals on the right are connected in two passes: inputs first, then
        /// outputs. Each pass gets only the left entries that are IProjectSignal, plus the same
        /// cache and device controller.
        /// </summary>
        public void ConnectTechPacketAndFdtSignals(IEnumerable<ISignal> signalsLeft, IEnumerable<ISignal> signalsRight, ISimComponent simComponentLeft, ISimComponent simComponentRight)
        {
            var signalsLeftList = signalsLeft.ToList();
            var signalsRightList = signalsRight.ToList();

            if (!this.CanConnectTechPacketAndFdtSignals(signalsLeftList, signalsRightList, simComponentLeft, simComponentRight))
            {
                return;
            }

            // Picks the device controller whose name equals the controller key; it is null if none
            // matches, and that null is passed on.
            var deviceController = this.topologyMediator.GetDeviceControllers().FirstOrDefault(x => x.Name == this.controller.Key);
            var signalLogic = new Implementation.SignalLogic.TechPacketConnectLogic(this.signalConnectionService, this.eventAggregator, this.Application);
            signalLogic.ConnectTechPacketAndFdtSignals(
                simComponentLeft,
                signalsLeftList.OfType<IProjectSignal>(),
                signalsRightList.OfType<ISimTechPacketSignal>().Where(x => x.Input).ToList(),
                this.infoCache,
                deviceController);

            signalLogic.ConnectTechPacketAndFdtSignals(
                simComponentLeft,
                signalsLeftList.OfType<IProjectSignal>(),
                signalsRightList.OfType<ISimTechPacketSignal>().Where(x => !x.Input).ToList(),
                this.infoCache,
                deviceController);

            this.OnContentChanged();
        }

        /// <summary>
        /// Only the right-hand tech-packet signals flagged as Input are passed to the KRC connect
        /// logic.
        /// </summary>
        public void ConnectTechPacketAndKrcSignals(IEnumerable<ISignal> signalsLeft, IEnumerable<ISignal> signalsRight, ISimComponent simComponentLeft, ISimComponent simComponentRight)
        {
            var signalsLeftList = signalsLeft.ToList();
            var signalsRightList = signalsRight.ToList();
            if (!this.CanConnectTechPacketAndKrcSignals(signalsLeftList, signalsRightList, simComponentLeft, simComponentRight))
            {
                return;
            }

            var deviceController = this.topologyMediator.GetDeviceControllers().FirstOrDefault(x => x.Name == this.controller.Key);
            var signalLogic = new Implementation.SignalLogic.TechPacketConnectLogic(this.signalConnectionService, this.eventAggregator, this.Application);
            signalLogic.ConnectTechPacketAndKrcSignals(
                simComponentLeft,
                signalsLeftList.OfType<IProjectSignal>(),
                signalsRightList.OfType<ISimTechPacketSignal>().Where(x => x.Input).ToList(),
                this.infoCache,
                deviceController);

            this.OnContentChanged();
        }

        /// <summary>
        /// Connecting needs every signal on both sides to be an IProjectSignal and both component
        /// names to be equal. Two null components compare null == null, so they pass. All() is true
        /// on an empty list, so empty sides also reach CanCombine. The decision is made on the
        /// underlying ConnectableSignal objects.
        /// </summary>
        public bool CanConnect(IEnumerable<ISignal> signalsLeft, IEnumerable<ISignal> signalsRight, ISimComponent simComponentLeft, ISimComponent simComponentRight)
        {
            var signalsLeftList = signalsLeft.ToList();
            var signalsRightList = signalsRight.ToList();
            if (signalsLeftList.All(x => x is IProjectSignal)
                && signalsRightList.All(x => x is IProjectSignal)
                && simComponentLeft?.Name == simComponentRight?.Name)
            {
                var leftSignals = signalsLeftList.OfType<IProjectSignal>().Select(x => x.OriginalSignal).ToList();
                var rightSignals = signalsRightList.OfType<IProjectSignal>().Select(x => x.OriginalSignal).ToList();
                return this.signalConnectMediatorService.CanCombine(leftSignals, rightSignals);
            }

            return false;
        }

        /// <summary>
        /// Nothing happens when the service or its Connections collection is missing. Other
        /// connection types, and project connections whose Original is no longer registered, are
        /// skipped without error. A single refresh follows, and only if at least one connection was
        /// removed.
        /// </summary>
        public void DeleteConnections(IEnumerable<IConnection> connections)
        {
            if (this.signalConnectionService?.Connections == null)
            {
                return;
            }

            var deleted = false;
            foreach (var connection in connections)
            {
                if (connection is IProjectConnection projectConnection
                    && this.signalConnectionService.Connections.AllConnections.Contains(projectConnection.Original))
                {
                    this.signalConnectionService.Connections.RemoveConnection(projectConnection.Original);
                    // The behavior query runs again for each removed connection, so it sees the
                    // behaviors already cleared in earlier iterations.
                    this.ClearBehaviorAndLangText(this.GetTechPacketBehaviorsWithConnection(), projectConnection);
                    deleted = true;
                }
            }

            if (deleted)
            {
                this.OnContentChanged();
            }
        }

        /// <summary>
        /// Nodes are searched in cache order and the first non-null parent ends the search. If that
        /// parent is not an ISignalsBusNode, the as-cast gives null and no other node is tried.
        /// </summary>
        public ISignalProvider GetSignalProvider(ISignal signal)
        {
            if (!(signal is IProjectSignal))
            {
                return null;
            }

            foreach (var node in this.infoCache.Nodes)
            {
                var parent = node.GetParentNodeForSignal(signal);
                if (parent != null)
                {
                    return parent as ISignalsBusNode;
                }
            }

            return null;
        }

        /// <summary>
        /// Each call replaces the cache and all service references. The two services come from
        /// GetService through an as-cast, so they are null when the framework does not return that
        /// type.
        /// </summary>
        public void Initialize(IControllerViewModel controllerViewModel, LanviTix.FieldBus.Enum.ComponentFilter componentFilter)
        {
            this.infoCache = new InfoCache();
            // The cache raises PullData to ask for data; PullCacheData answers with a full-filter
            // UpdateConnectionList.
            this.infoCache.PullData += this.PullCacheData;

            this.controller = controllerViewModel;
            this.componentFilter = componentFilter;

            this.signalConnectionService = this.componentFramework.GetService(typeof(ISignalConnectionService)) as ISignalConnectionService;
            this.signalConnectMediatorService = this.componentFramework.GetService(typeof(ISignalConnectMediatorService)) as ISignalConnectMediatorService;

            this.topologyMediator = new TopologyMediator(this.componentFramework);
        }

        /// <summary>
        /// True only when the mediator returns a non-null, non-empty controller list; the list is
        /// requested twice.
        /// </summary>
        public bool IsAvailable => this.topologyMediator.GetDeviceControllers() != null && this.topologyMediator.GetDeviceControllers().Any();

        public LanviTix.FieldBus.Infrastructure.ConnectionManagerType ManagerType => LanviTix.FieldBus.Infrastructure.ConnectionManagerType.WorkVisual;

        public string GetName => "Work Visual";

        /// <summary>
        /// A deferred iterator: the mediator is queried when the caller enumerates. Each pair has
        /// the controller Identifier as its key and the Name as its value.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> GetDeviceControllers()
        {
            foreach (var controller in this.topologyMediator.GetDeviceControllers())
            {
                yield return new KeyValuePair<string, string>(controller.Identifier, controller.Name);
            }
        }

        public void Reset()
        {
            this.infoCache.Clean();
        }

        public ISignalManager GetSignalManager()
        {
            return this;
        }

        /// <summary>
        /// The ioFilter takes effect only while the cache is uninitialized; once it is filled,
        /// another filter returns the existing nodes unchanged.
        /// </summary>
        public INodeProvider GetNodeProvider(IoFilter ioFilter)
        {
            this.UpdateConnectionList(x => x.Name == this.controller.Key, ioFilter);
            return this;
        }

        public IConnectionsManager GetConnectionsManager()
        {
            this.UpdateConnectionList(x => x.Name == this.controller.Key, UI.IoMapping.ViewModel.IoFilter.FullFilter());

            return this;
        }

        /// <summary>
        /// Returns the cached nodes as they are, without filling the cache; GetNodeProvider or
        /// GetConnectionsManager does the filling.
        /// </summary>
        public IEnumerable<INode> GetNodes()
        {
            return this.infoCache.Nodes;
        }

        /// <summary>
        /// The parameterless IPlugin lifecycle hooks do nothing; setup happens in the Initialize
        /// overload that takes the controller.
        /// </summary>
        public void Initialize()
        {
        }

        public void Exit()
        {
        }

        /// <summary>
        /// Two paths. When the provider wraps an FDT tree item and the target is a DataType,
        /// grouping is done on the raw FDT signals (OriginalSignal.OriginalSignal cast to
        /// IFdtSignal) with the type's bit length and IEC type. Otherwise the connection service
        /// groups the ConnectableSignals, and only when there are some. A refresh always follows
        /// and the result is always true, even if nothing was grouped.
        /// </summary>
        public bool GroupSignals(ISignalProvider provider, IEnumerable<ISignal> signals, IDataType toDataType)
        {
            if (provider is SignalsBusNode node
                && node.Original is IFdtTreeItem fdtProvider
                && toDataType is FieldBus.Implementation.DataType dataType)
            {
                var groupSignals = new SignalManipulationGroup(fdtProvider, fdtProvider.Signals.Cast<IFdtSignal>().ToList(), fdtProvider.ProcessChannelProxies);
                var fdtRelevantSignals = signals.OfType<IProjectSignal>().Select(x => x.OriginalSignal.OriginalSignal).Cast<IFdtSignal>();
                groupSignals.GroupSignals(fdtRelevantSignals, (int)dataType.BitLength, dataType.Type);
            }
            else
            {
                var connectableSignals = this.ConvertFromSignalToConnectableSignal(signals).ToList();

                if (toDataType is FieldBus.Implementation.DataType krcDataType && connectableSignals.Any())
                {
                    this.signalConnectionService.GroupSignals(connectableSignals, krcDataType.Type);
                }
            }

            this.OnContentChanged();

            return true;
        }

        public bool IsMySignal(ISignal signal) => signal is IProjectSignal;

        /// <summary>
        /// Only the first signal decides; an empty list, or a first signal that is not a project
        /// signal, gives false.
        /// </summary>
        public bool CanGroupSignals(ISignalProvider provider, IEnumerable<ISignal> signals)
        {
            var signalList = signals.ToList();
            if (signalList.Any())
            {
                if (signalList.FirstOrDefault() is IProjectSignal proSignal)
                {
                    return proSignal.CanGroupSignals(this.signalConnectionService, signalList);
                }
            }

            return false;
        }

        /// <summary>
        /// Each signal is ungrouped separately. A null result from the service marks the whole call
        /// false, but the remaining signals are still processed. The refresh runs whatever the
        /// outcome.
        /// </summary>
        public bool UnGroupSignals(ISignalProvider provider, IEnumerable<ISignal> signals)
        {
            var connectableSignals = this.ConvertFromSignalToConnectableSignal(signals);
            var result = true;
            foreach (var signal in connectableSignals)
            {
                if (this.signalConnectionService.UngroupSignal(signal) == null)
                {
                    result = false;
                }
            }

            this.OnContentChanged();

            return result;
        }

        /// <summary>
        /// Any connected signal blocks ungrouping; otherwise every signal must be grouped. An empty
        /// input yields no connectable signals and All() is true, so it returns true.
        /// </summary>
        public bool CanUnGroupSignals(ISignalProvider provider, IEnumerable<ISignal> signals)
        {
            var connectableSignals = this.ConvertFromSignalToConnectableSignal(signals).ToList();
            if (connectableSignals.Any(x => this.signalConnectionService.IsConnected(x)))
            {
                return false;
            }

            return signals.All(x => x.IsGrouped);
        }

        /// <summary>
        /// Splitting is done only on the FDT path: a SignalsBusNode over an IFdtTreeItem, with a
        /// DataType target. Each signal is split separately to the target bit length and IEC type.
        /// In every other case the method returns false without a refresh.
        /// </summary>
        public bool SplitSignals(ISignalProvider provider, IEnumerable<ISignal> signals, IDataType dataType)
        {
            var list = signals.ToList();
            if (provider is SignalsBusNode node
                && node.Original is IFdtTreeItem fdtProvider
                && dataType is FieldBus.Implementation.DataType type)
            {
                var manipulation = new SignalManipulationSplit(fdtProvider, fdtProvider.Signals.Cast<IFdtSignal>().ToList(), fdtProvider.ProcessChannelProxies);

                // Cast<IProjectSignal> throws if the list holds any other signal type, so callers
                // pass project signals only.
                foreach (var signal in list.Cast<IProjectSignal>())
                {
                    var fdtSignal = signal.OriginalSignal.OriginalSignal as IFdtSignal;
                    manipulation.SplitSignal(fdtSignal, (int)dataType.BitLength, type.Type, new List<string>());
                }

                this.OnContentChanged();

                return true;
            }

            return false;
        }

        /// <summary>
        /// A 1-bit signal cannot be split and gets an empty list. For example, BitLength 16 gives
        /// the 1-bit and 8-bit types.
        /// </summary>
        public IEnumerable<IDataType> GetToSplitSignalTypes(IDataType dataType)
        {
            if (dataType.BitLength > 1)
            {
                return GetSmallerDataTypes(dataType.BitLength);
            }

            return new List<IDataType>();
        }

        /// <summary>
        /// TryGetMergedType combines all signal types; its flag is true only when the list is
        /// non-empty and the first signal is a KRC signal. The compatible types of the merged type
        /// are then kept only if they are concrete DataType instances and the first signal can
        /// group the whole list. That grouping check does not depend on the type, so either all
        /// such types pass or none do.
        /// </summary>
        public IEnumerable<IDataType> GetToGroupSignalTypes(ISignalProvider provider, IEnumerable<ISignal> signals)
        {
            var result = new List<IDataType>();
            var signalList = signals.ToList();
            if (FieldBus.Implementation.DataType.TryGetMergedType(signalList.Select(x => x.Type), signalList.Any() && signalList.FirstOrDefault().IsKrcSignal, out var toDataType))
            {
                result.AddRange(FieldBus.Implementation.DataType.GetCompatibleTypes(toDataType));
            }

            var dataTypes = new List<IDataType>();
            foreach (var type in result)
            {
                if (type is FieldBus.Implementation.DataType)
                {
                    if (signalList.FirstOrDefault() is IProjectSignal projectSignal
                        && projectSignal.CanGroupSignals(this.signalConnectionService, signalList))
                    {
                        dataTypes.Add(type);
                    }
                }
            }

            return dataTypes;
        }

        /// <summary>
        /// Splitting is refused while any converted signal is connected. Otherwise the first
        /// signal, if it is a project signal, decides for the whole list; an empty list gives
        /// false.
        /// </summary>
        public bool CanSplitSignals(ISignalProvider provider, IEnumerable<ISignal> signals, IDataType dataType)
        {
            var list = signals.ToList();
            if (list.ConvertFromSignalToConnectableSignal().Any(x => this.signalConnectionService.IsConnected(x)))
            {
                return false;
            }

            if (list.Any())
            {
                if (list.FirstOrDefault() is IProjectSignal projectSignal)
                {
                    return projectSignal.CanSplitSignals(this.signalConnectionService, list, dataType);
                }
            }

            return false;
        }

        /// <summary>
        /// Same pattern as UnGroupSignals: each signal is unsplit separately, one null result makes
        /// the call false, and the refresh always runs.
        /// </summary>
        public bool UnSplitSignals(ISignalProvider provider, IEnumerable<ISignal> signals)
        {
            var connectableSignals = this.ConvertFromSignalToConnectableSignal(signals);
            var result = true;
            foreach (var signal in connectableSignals)
            {
                if (this.signalConnectionService.UnsplitSignal(signal) == null)
                {
                    result = false;
                }
            }

            this.OnContentChanged();

            return result;
        }

        public IEnumerable<IDataType> GetCompatibleTypes(IDataType dataType)
        {
            return FieldBus.Implementation.DataType.GetCompatibleTypes(dataType);
        }

        /// <summary>
        /// Only the first DisplayName entry and the first Type entry are read. A value that did not
        /// change falls back to the signal's current name or type. For example, passing only a
        /// DataType for Type saves the old name with the new type. With neither change, nothing is
        /// saved and no refresh runs.
        /// </summary>
        public bool ModifySignal(ISignal signal, IEnumerable<Tuple<PropertyInfo, object>> propertyValues)
        {
            if (!(signal is IProjectSignal projectSignal))
            {
                return false;
            }

            var list = propertyValues.ToList();
            var name = GetSignalName(list.FirstOrDefault(x => x.Item1.Name == "DisplayName"), projectSignal, out var nameChanged);
            var type = GetDataType(list.FirstOrDefault(x => x.Item1.Name == "Type"), projectSignal, out var typeChanged);
            if (!nameChanged && !typeChanged)
            {
                return false;
            }

            var provider = this.GetSignalProvider(projectSignal);
            this.topologyMediator.SaveSignal(provider, projectSignal, name, type);

            this.OnContentChanged();

            return true;
        }

        /// <summary>
        /// A lazy iterator that yields an (isInput, Index) description for each digital KRC
        /// original signal. When OriginalSignals is null, only the first original signal is looked
        /// at; otherwise all of them are scanned and other signal kinds are skipped.
        /// </summary>
        public IEnumerable<IKrcBaseSignalDescription> GetKrcBaseSignals(ISignal signal)
        {
            if (!(signal is IProjectSignal projectSignal))
            {
                yield break;
            }

            if (projectSignal.OriginalSignal.OriginalSignals == null)
            {
                if (projectSignal.GetOriginalSignals().FirstOrDefault() is IDigitalKrcSignal digitalKrcSignal)
                {
                    var isInput = digitalKrcSignal.IOType == IOType.Input;
                    yield return new KrcBaseSignalDescription(isInput, digitalKrcSignal.Index);
                }
            }
            else
            {
                foreach (var originalSignal in projectSignal.GetOriginalSignals())
                {
                    if (originalSignal is IDigitalKrcSignal digitalKrcSignal)
                    {
                        var isInput = digitalKrcSignal.IOType == IOType.Input;
                        yield return new KrcBaseSignalDescription(isInput, digitalKrcSignal.Index);
                    }
                }
            }
        }

        /// <summary>
        /// Null or invalid components give no icon.
        /// </summary>
        private static BitmapImage GetBitmapImage(ISimComponent simComponent)
        {
            if (simComponent != null && simComponent.IsValid)
            {
                return simComponent.ComponentMetadata.IconBitmap.ConvertFromBitmap();
            }

            return null;
        }

        /// <summary>
        /// Counts as a change only when the entry is named Type, its declared property type is
        /// exactly IDataType, and its value is a DataType. Any other case returns the signal's
        /// current DataType.
        /// </summary>
        private static Syritia.SignalConnection.IecType GetDataType(Tuple<PropertyInfo, object> propertyInfo, IProjectSignal projectSignal, out bool changed)
        {
            changed = false;
            if (propertyInfo?.Item1.Name == "Type" && typeof(IDataType) == propertyInfo.Item1.PropertyType)
            {
                if (propertyInfo.Item2 is FieldBus.Implementation.DataType dataType)
                {
                    changed = true;
                    return dataType.Type;
                }
            }

            return projectSignal.OriginalSignal.DataType;
        }

        /// <summary>
        /// Any DisplayName entry counts as a change, even if its value equals the current name. The
        /// value is converted with ToString().
        /// </summary>
        private static string GetSignalName(Tuple<PropertyInfo, object> propertyInfo, ISignal projectSignal, out bool changed)
        {
            changed = false;
            if (propertyInfo?.Item1.Name == "DisplayName")
            {
                changed = true;
                return propertyInfo.Item2.ToString();
            }

            return projectSignal.OriginalName;
        }

        /// <summary>
        /// Lists narrower types that a signal of this bit length can be split into; a new instance
        /// is created for each call. 24 bits is treated like 32, and 48 like 64. Any length not
        /// listed, such as 12, gets only the 1-bit type.
        /// </summary>
        private static IEnumerable<IDataType> GetSmallerDataTypes(uint bitLength)
        {
            var fdtBool = new FieldBus.Implementation.DataType(Syritia.SignalConnection.IecType.ST, 1);
            var fdtByte = new FieldBus.Implementation.DataType(Syritia.SignalConnection.IecType.ST_BYTE, 8);
            var fdtWord = new FieldBus.Implementation.DataType(Syritia.SignalConnection.IecType.ST_WORD, 16);
            var fdtUshort = new FieldBus.Implementation.DataType(Syritia.SignalConnection.IecType.ST_UINT, 16);
            var fdtInt = new FieldBus.Implementation.DataType(Syritia.SignalConnection.IecType.ST_INT, 32);
            var fdtDint = new FieldBus.Implementation.DataType(Syritia.SignalConnection.IecType.ST_DINT, 32);
            switch (bitLength)
            {
                case 8:
                    return new List<IDataType>
                    {
                        fdtBool
                    };
                case 16:
                    return new List<IDataType>
                    {
                        fdtBool,
                        fdtByte
                    };
                case 24:
                case 32:
                    return new List<IDataType>
                    {
                        fdtBool,
                        fdtByte,
                        fdtWord,
                        fdtUshort
                    };
                case 48:
                case 64:
                    return new List<IDataType>
                    {
                        fdtBool,
                        fdtByte,
                        fdtWord,
                        fdtUshort,
                        fdtInt,
                        fdtDint
                    };
                default:
                    return new List<IDataType>
                    {
                        fdtBool
                    };
            }
        }

        /// <summary>
        /// The cache is cleaned after activation when requested; the activation result is returned
        /// either way.
        /// </summary>
        private bool ActivateController(bool deleteConnectionCache)
        {
            var result = this.ActivateController(x => x.Name == this.controller.Key);
            if (deleteConnectionCache)
            {
                this.infoCache.Clean();
            }

            return result;
        }

        /// <summary>
        /// A null controller list is handled by the null-conditional operator. The first controller
        /// that matches the filter is selected and activated; false means none matched.
        /// </summary>
        private bool ActivateController(System.Predicate<IDeviceController> filter)
        {
            var deviceController = this.topologyMediator.GetDeviceControllers()?.FirstOrDefault(x => filter(x));
            if (deviceController != null)
            {
                this.topologyMediator.SetSelectedControllerAndActivate(deviceController);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Both connection ends are cast to IProjectSignal, so they must be project signals. A
        /// behavior matches when either end's SystemName ends with the signal name from its KRC or
        /// FDT key, ignoring case. For example, "Robot.Out_5" matches the key name "out_5". Each
        /// matching behavior clears its own state and the connection's language texts, so several
        /// matches clear the texts more than once.
        /// </summary>
        private void ClearBehaviorAndLangText(
            IEnumerable<LanviTix.FieldBus.Behavior.ISignalBehavior> techPacketBehaviors,
            IConnection projectConnection)
        {
            foreach (var keyPair in techPacketBehaviors)
            {
                var originalNames = new[]
                    {
                        ((IProjectSignal)projectConnection.SignalA).OriginalSignal.SystemName,
                        ((IProjectSignal)projectConnection.SignalB).OriginalSignal.SystemName,
                    };
                var krcSignalKeyWrapper = new SignalNameKeyWrapper(keyPair.KrcSignalNameKey);
                var fdtSignalKeyWrapper = new SignalNameKeyWrapper(keyPair.FdtSignalNameKey);
                if (originalNames.Any(x => x.EndsWith(krcSignalKeyWrapper.SignalName, System.StringComparison.InvariantCultureIgnoreCase))
                    || originalNames.Any(x => x.EndsWith(fdtSignalKeyWrapper.SignalName, System.StringComparison.InvariantCultureIgnoreCase)))
                {
                    keyPair.ClearBehavior();
                    this.ClearLangText(projectConnection);
                }
            }
        }

        /// <summary>
        /// Both ends are passed through an as-cast, so an end that is not an
        /// IProjectConnectionSignal is passed as null.
        /// </summary>
        private void ClearLangText(IConnection projectConnection)
        {
            var manipulation = new LangTextManipulation(this.topologyMediator, this.controller.Key);
            manipulation.ClearLangText(projectConnection.SignalA as IProjectConnectionSignal);
            manipulation.ClearLangText(projectConnection.SignalB as IProjectConnectionSignal);
        }

        /// <summary>
        /// Consolidation runs left-to-right and then right-to-left, so each side is consolidated
        /// against the other.
        /// </summary>
        private void ConsolidateSignals(ISimComponent simComponent, IReadOnlyCollection<ConnectableSignal> connectableSignalsLeft, IReadOnlyCollection<ConnectableSignal> connectableSignalsRight)
        {
            var signalConsolidator = new SignalConsolidator(simComponent, this.Application, this.eventAggregator);
            signalConsolidator.ConsolidateSignals(connectableSignalsLeft, connectableSignalsRight);
            signalConsolidator.ConsolidateSignals(connectableSignalsRight, connectableSignalsLeft);
        }

        /// <summary>
        /// If any signal is a project signal, the whole list is cast. A mixed list therefore throws
        /// when the lazy result is enumerated, and a list with no project signals gives an empty
        /// array.
        /// </summary>
        private IEnumerable<ConnectableSignal> ConvertFromSignalToConnectableSignal(IEnumerable<ISignal> signals)
        {
            var signalList = signals.ToList();
            if (signalList.Any(x => x is IProjectSignal))
            {
                return signalList.Cast<IProjectSignal>().Select(x => x.OriginalSignal);
            }

            return Array.Empty<ConnectableSignal>();
        }

        /// <summary>
        /// The KRC and FDT keys are reduced to their signal names, and a connection matches if
        /// either end's SelectionIdentification is one of them.
        /// </summary>
        private IEnumerable<IConnection> GetConnections(ISimTechPacketSignal signal)
        {
            if (signal != null)
            {
                var signalNames = new[]
                    {
                        new SignalNameKeyWrapper(signal.KrcSignalName.Key).SignalName,
                        new SignalNameKeyWrapper(signal.FdtSignalName.Key).SignalName
                    };
                return this.infoCache.Connections.Where(x => signalNames.Contains(x.SignalA.SelectionIdentification) || signalNames.Contains(x.SignalB.SelectionIdentification));
            }

            return this.infoCache.Connections;
        }

        /// <summary>
        /// A deferred query over every world component that has a Signal-type ISignalBehavior. It
        /// yields each such component's ISignalBehavior that has at least one non-empty FDT or KRC
        /// key.
        /// </summary>
        private IEnumerable<LanviTix.FieldBus.Behavior.ISignalBehavior> GetTechPacketBehaviorsWithConnection()
        {
            return this.Application.World.Components
                       .Where(x => x.Behaviors.Any(y => y.Type == BehaviorType.Signal && y is LanviTix.FieldBus.Behavior.ISignalBehavior))
                       .SelectMany(
                           simComponent => simComponent.Behaviors
                               .OfType<LanviTix.FieldBus.Behavior.ISignalBehavior>()
                               .Where(x => !string.IsNullOrEmpty(x.FdtSignalNameKey) || !string.IsNullOrEmpty(x.KrcSignalNameKey)));
        }

        /// <summary>
        /// Converts both sides, then asks for grouped pairs between them. Regrouping is tried on
        /// the left side first; the right side is tried only if the left attempt fails. At most one
        /// side is replaced, and with no pairs both lists stay as converted.
        /// </summary>
        private void GroupSignals(
            IEnumerable<ISignal> signalsLeft,
            IEnumerable<ISignal> signalsRight,
            out List<ConnectableSignal> connectableSignalsLeft,
            out List<ConnectableSignal> connectableSignalsRight)
        {
            connectableSignalsLeft = this.ConvertFromSignalToConnectableSignal(signalsLeft).ToList();
            connectableSignalsRight = this.ConvertFromSignalToConnectableSignal(signalsRight).ToList();

            var groupingLogic = new Implementation.SignalLogic.AdditionalGroupingLogic(this.signalConnectionService);
            var pairs = groupingLogic.GetGroupedSignalPairs(connectableSignalsLeft, connectableSignalsRight);

            if (pairs.Any())
            {
                if (groupingLogic.TryGroupSignals(pairs, connectableSignalsLeft, out var result))
                {
                    connectableSignalsLeft = result;
                }
                else if (groupingLogic.TryGroupSignals(pairs, connectableSignalsRight, out var result2))
                {
                    connectableSignalsRight = result2;
                }
            }
        }

        /// <summary>
        /// The order matters: the cache is cleaned, the controller is reactivated and the cache is
        /// cleaned again, and only then is the event published. Listeners that query after the
        /// event therefore trigger a rebuild instead of reading old nodes.
        /// </summary>
        private void OnContentChanged()
        {
            this.Reset();
            this.ActivateController(deleteConnectionCache: true);
            this.eventAggregator.Publish(LanviTix.FieldBus.Enum.EventType.SignalConnectionChanged);
        }

        private void PullCacheData(object sender, EventArgs e)
        {
            this.UpdateConnectionList(x => x.Name == this.controller.Key, UI.IoMapping.ViewModel.IoFilter.FullFilter());
        }

        /// <summary>
        /// Does nothing while the cache is initialized. Otherwise it wraps every service connection
        /// in a ProjectConnection. It then builds one Ethernet BusNode root over the mediator's
        /// filtered signal providers, with the controller's icon, and fills the cache with that
        /// root and the connections.
        /// </summary>
        private void UpdateConnectionList(System.Predicate<IDeviceController> filter, IoFilter ioFilter)
        {
            if (!this.infoCache.Initialized)
            {
                if (this.componentFilter == LanviTix.FieldBus.Enum.ComponentFilter.Controller)
                {
                    this.ActivateController(filter);
                }

                var connections = new List<IConnection>();

                if (this.signalConnectionService?.Connections?.AllConnections != null)
                {
                    foreach (var connection in this.signalConnectionService?.Connections?.AllConnections)
                    {
                        connections.Add(new ProjectConnection(this.signalConnectionService, connection));
                    }
                }

                var displayableNodes = this.topologyMediator.Convert(this.signalConnectionService?.SignalProviders, ioFilter);
                var root = new BusNode(NodeType.Ethernet, displayableNodes, GetBitmapImage(this.controller.SimComponent), this.controller);
                this.infoCache.Fill(new List<INode> { root }, connections);
            }
        }
    }
}
