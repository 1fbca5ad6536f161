/*
 * Displays an EtherCat topology as a GoXam diagram, places its device nodes and link routes, and
 * keeps the UI framework's selected object in step with the diagram selection. When the diagram
 * loads, saved device positions and line routes are read back from the object store. If no usable
 * saved data exists, an automatic layout is computed instead. Apply writes the current node
 * positions and compressed link routes back under topology version 2. Diagram events mark the view
 * modified on moves and reshapes, re-run line optimization after layouts and model changes, and
 * turn node or link selections into property objects pushed to the UI framework. The owner DTM
 * must be set before these paths run, because it supplies the message notifier, the object store
 * context and the UI framework service.
 */
namespace BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.View
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;

    using Syritia.Fdt.Container;
    using Syritia.UIFramework;
    using BelneVel.AtomsServices.Services;
    using BelneVel.Dtms.Base.UserInterface.Common;
    using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
    using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.View;
    using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Device;
    using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Port;
    using BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.Model;
    using BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.Tools;
    using BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.View;
    using BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.Connection;
    using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.Interfaces;
    using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel;
    using BelneVel.Dtms.EtherCat.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel.ConnectionsSynchronizer;
    
    using Northwoods.GoXam;
    using Northwoods.GoXam.Model;
    using Northwoods.GoXam.Tool;

    /// <summary>
    /// The EtherCat topology visual editor view.
    /// </summary>
    public partial class TopologyVisualEditorView : TopologyControl, IDisposable
    {
        /// <summary>
        /// Horizontal gap added to the largest X found in the top band when placing a node that has
        /// no saved position; for example, a maximum X of 250 gives the new node an X of 380.
        /// </summary>
        private const int AddedNodeOffset = 130;

        /// <summary>
        /// Clearance passed to LinkLayoutOptimizer.AvoidLineZone, both when optimizing all links
        /// and when optimizing a single new link.
        /// </summary>
        private const int AvoidLineOffset = 20;

        /// <summary>
        /// Set from the owner DTM in OnOwnerDtmChanged. Apply, the load path, deletion handling,
        /// printing and Dispose all dereference it, so they rely on the owner DTM having been
        /// assigned first.
        /// </summary>
        private IEtherCatCommunicationDtm communicationDtm;

        /// <summary>
        /// The last object pushed to the UI framework's SelectedObject, kept so it can be restored
        /// when a focus change leaves the framework's selection at null.
        /// </summary>
        private object lastSelectedObject;

        private BelneVel.Dtms.Base.Notifiers.IDtmMessageNotification messageNotifier;

        /// <summary>
        /// True after a selection object has been pushed and not yet restored;
        /// OnFocusedFrameworkWindowChanged restores at most once per push and then clears it.
        /// </summary>
        private bool refreshed;

        /// <summary>
        /// Fetched from the container site in InitializeUiFrameworkService; it can be null if the
        /// site does not provide the service, and in that case the focus-change subscription is
        /// skipped.
        /// </summary>
        private IUIFramework2 uiFramework;

        /// <summary>
        /// Initializes a new instance of the <see cref="TopologyVisualEditorView" /> class.
        /// </summary>
        public TopologyVisualEditorView()
        {
            this.InitializeComponent();

            // The device part manager is installed and the link elements are rebuilt through it
            // before any diagram events are hooked.
            this.diagram.PartManager = new DevicePartManager(this);
            this.diagram.PartManager.RebuildLinkElements();
            // Loaded drives the position restore, SelectionMoved and LinkReshaped set Modified,
            // and InitialLayoutCompleted hooks model changes once.
            this.diagram.Loaded += this.OnDiagramLoaded;
            this.diagram.SelectionMoved += this.OnDiagramSelectionMoved;
            this.diagram.LinkReshaped += this.OnLinkReshaped;
            this.diagram.SelectionChanged += this.DiagramOnSelectionChanged;
            this.diagram.SelectionDeleted += this.DiagramOnSelectionDeleted;
            this.diagram.LayoutCompleted += this.DiagramOnLayoutCompleted;
            this.diagram.InitialLayoutCompleted += this.DiagramOnInitialLayoutCompleted;
        }

        private void DiagramOnLayoutCompleted(object sender, DiagramEventArgs e)
        {
            // Every completed layout re-runs the line-zone optimization over all links.
            this.OptimizeLines();
        }

        private async void ResetOffset()
        {
            // delay a bit so that offset can be applied after Layout so something changed the layout.
            // The delay time is not nice and can not be guaranteed but there is no better way.
            await Task.Delay(100).ConfigureAwait(false);
            this.Dispatcher?.InvokeAsync(() =>
            {
                this.diagram.Panel.SetVerticalOffset(0);
                this.diagram.Panel.SetHorizontalOffset(0);
            });
        }

        private void OptimizeLines()
        {
            try
            {
                // The optimizer works on a snapshot list of the current links, and any exception
                // is reported through the notifier instead of escaping the layout event.
                var linkLayoutOptimizer = new LinkLayoutOptimizer(this.diagram.Links.ToList(), TopologyType.EtherCat);
                linkLayoutOptimizer.AvoidLineZone(TopologyVisualEditorView.AvoidLineOffset);
            }
            catch (Exception exception)
            {
                this.messageNotifier.NotifyError("TopologyVisualEditor_LayoutOptimizationFailed", exception.Message);
            }
        }

        /// <inheritdoc />
        public override void Apply()
        {
            // Positions and routes are captured first, then stored together as one TopologyUiInfo
            // tagged with version 2 through StoreFileToObjectStore; the load path accepts any
            // version of 1 or higher.
            var deviceSettings = this.GetDevicePositionSettings();
            var lineSettings = this.GetLinePositionSettings();

            this.communicationDtm.SaveDummyTopologyInfo();

            // After the lines file is stored, the catalog's save command runs only when the
            // DataContext resolves to an EtherCat catalog; otherwise the null-conditional chain
            // skips it without error.
            TopologyUiInfoSerializer.SaveTopologyLines(
                new TopologyUiInfo(
                    lineSettings,
                    deviceSettings,
                    new TopologyVersion(2)),
                this.communicationDtm,
                this.StoreFileToObjectStore);

            ((this.DataContext as EtherCatTopologyDiagramViewModel)?.TopologyEditorViewModel?.DevicesCatalog as IEtherCatDeviceViewModelsCatalog)
                ?.SaveDevicesCommand.Execute();

            // Saving always happens; Modified only decides whether the Modified and BlockModify
            // flags are cleared.
            if (!this.Modified)
            {
                return;
            }

            this.Modified = false;
            this.BlockModify = false;
        }

        private void StoreFileToObjectStore(IServiceProvider serviceProvider, string path, string name)
        {
            // Store and load both build a StoreDataManager on the same topology folder name, so
            // the file written by Apply is the one read back on load.
            var storeDataManager = new StoreDataManager(TopologyUiInfoSerializer.FolderNameForTopology);
            storeDataManager.Store(path, name, serviceProvider);
        }

        private Stream LoadFileFromObjectStore(IServiceProvider serviceProvider, string path)
        {
            var storeDataManager = new StoreDataManager(TopologyUiInfoSerializer.FolderNameForTopology);
            return storeDataManager.Load(path, serviceProvider);
        }

        /// <inheritdoc />
        protected override void OnOwnerDtmChanged(BelneVel.Dtms.Base.Base.IDtmBase ownerDtm)
        {
            // A null owner leaves the previous DTM, notifier and UI framework in place.
            if (ownerDtm == null)
            {
                return;
            }

            // The cast requires the owner to be an IEtherCatCommunicationDtm; any other owner type
            // throws here.
            this.communicationDtm = (IEtherCatCommunicationDtm)ownerDtm;
            this.messageNotifier = this.communicationDtm.DtmMessageNotifier;

            this.InitializeUiFrameworkService();
        }

        /// <inheritdoc />
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Only a DataContext change leads to the catalog and editor subscriptions below.
            if (e.Property.Name != "DataContext")
            {
                return;
            }

            // The cast requires the new DataContext to be an EtherCatTopologyDiagramViewModel.
            var viewModel = ((EtherCatTopologyDiagramViewModel)this.DataContext).TopologyEditorViewModel;
            // Hooks DeviceAdded, DeviceRemoved and DevicePortsChanged; Dispose unhooks them from
            // the catalog of whatever DataContext is current at that time.
            this.SubscribeToDevicesCatalogChanges(viewModel.DevicesCatalog);
            this.SubscribeToTopologyEditorChanges(viewModel);
        }

        private static ISelectedDeviceData GetOfflineDeviceData(IDeviceDtmViewModel<IDevicePortViewModel> deviceDtmViewModel)
        {
            // Offline data is built by the factory from the device DTM view model alone, with no
            // device communication.
            return new SelectedDeviceDataFactory(deviceDtmViewModel).CreateSelectedDeviceData();
        }

        private static async Task<SelectedDeviceDataForConfiguredDeviceData> GetOnlineDeviceData(IDeviceOnlineProxy deviceOnlineProxy)
        {
            // Reads live data from the device asynchronously and wraps it as configured-device
            // selection data.
            return new SelectedDeviceDataForConfiguredDeviceData(await deviceOnlineProxy.ReadDeviceOnlineDataAsync().ConfigureAwait(false));
        }

        /// <summary>
        /// Picks selection data in priority order: an online virtual device with a proxy, then any
        /// online device with a proxy, then an offline device DTM view model, else null. For
        /// example, an offline device that is a DTM view model gets factory-built data, and a
        /// device that is neither online nor a DTM view model yields null.
        /// </summary>
        private static async Task<ISelectedDeviceData> GetSelectedDeviceData(IDeviceViewModel<IDevicePortViewModel> deviceViewModel)
        {
            // Virtual devices are tested through their own port type before the general online
            // check.
            if (deviceViewModel is IDeviceViewModel<VirtualPortViewModel> virtualDeviceViewModel
                && virtualDeviceViewModel.IsOnline
                && virtualDeviceViewModel.DeviceOnlineProxy != null)
            {
                return await TopologyVisualEditorView.GetOnlineDeviceData(virtualDeviceViewModel.DeviceOnlineProxy).ConfigureAwait(false);
            }

            if (deviceViewModel.IsOnline && deviceViewModel.DeviceOnlineProxy != null)
            {
                return await TopologyVisualEditorView.GetOnlineDeviceData(deviceViewModel.DeviceOnlineProxy).ConfigureAwait(false);
            }

            if (deviceViewModel is IDeviceDtmViewModel<IDevicePortViewModel> deviceDtmViewModel)
            {
                return TopologyVisualEditorView.GetOfflineDeviceData(deviceDtmViewModel);
            }

            return null;
        }

        private static bool MatchLines(ICollection<Link> links, IReadOnlyCollection<ITopologyLine> topologyLines)
        {
            // A null saved list or a count mismatch returns false, so no saved route is applied;
            // for example, 5 diagram links against 4 saved lines fails here.
            if (topologyLines is null || links.Count != topologyLines.Count)
            {
                return false;
            }

            // Every link must find a saved line whose name contains both of its port ids.
            foreach (var link in links)
            {
                if (TopologyVisualEditorView.FindTopologyLineOrDefaultForLink(topologyLines, link) == null)
                {
                    return false;
                }
            }

            return true;
        }

        private static bool CheckIfSupportedTopologyVersion(TopologyVersion topologyVersion)
        {
            // Versions of 0 or below are rejected; Apply always writes version 2.
            return topologyVersion.Version >= 1;
        }

        private static ITopologyLine FindTopologyLineOrDefaultForLink(IEnumerable<ITopologyLine> savedLinks, Link link)
        {
            // Matching is by substring: a saved line name, which Apply takes from link.ToString(),
            // must contain both the from and the to port id, and the first such line wins.
            string linkFromData = link.FromPortId;
            string linkToData = link.ToPortId;

            return savedLinks.FirstOrDefault(line =>
                line.Name.Contains(linkFromData)
                    && line.Name.Contains(linkToData));
        }

        /// <summary>
        /// Moves the node 3 units right and then back, so its final position is unchanged; only the
        /// second move passes true. OnDevicePortsChanged calls this for the selected node.
        /// </summary>
        private static void ShakeNode(Node node)
        {
            if (node is null)
            {
                return;
            }

            // The second move reads Position after the first one has applied, so an X of 100 goes
            // to 103 and then back to 100.
            node.Move(new Point(node.Position.X + 3, node.Position.Y), false);
            node.Move(new Point(node.Position.X - 3, node.Position.Y), true);
        }

        private void BindSelectedDeviceData(IDeviceViewModel<IDevicePortViewModel> deviceViewModel)
        {
            // to trigger the change on the SelectedObject property, otherwise the property would not be updated for the same object
            // also see: ITopologyControl.RefreshSelectedObject
            this.uiFramework.SelectedObject = null;

            // The task is waited on synchronously, so the caller waits until any online read
            // completes, and an exception from the read propagates directly rather than wrapped.
            Task<ISelectedDeviceData> getSelectedDeviceTask = TopologyVisualEditorView.GetSelectedDeviceData(deviceViewModel);

            this.uiFramework.SelectedObject = getSelectedDeviceTask.GetAwaiter().GetResult();
            // Remembered together with refreshed, so a later focus change that leaves
            // SelectedObject null can restore it.
            this.lastSelectedObject = this.uiFramework.SelectedObject;
            this.refreshed = true;
        }

        private void BindSelectedLinkData(EtherCatOfflineConnectionViewModel linkViewModel)
        {
            // to trigger the change on the SelectedObject property, otherwise the property would not be updated for the same object
            // also see: ITopologyControl.RefreshSelectedObject
            this.uiFramework.SelectedObject = null;

            // linkViewModel is null when the selected connection is not an EtherCat offline
            // connection, because RefreshSelectedLink uses an as-cast.
            var linkData = new SelectedLinkData(linkViewModel);
            this.uiFramework.SelectedObject = linkData;
            this.lastSelectedObject = this.uiFramework.SelectedObject;
            this.refreshed = true;
        }

        private void DeleteSelection()
        {
            // to trigger the change on the SelectedObject property, otherwise the property would not be updated for the same object
            // also see: ITopologyControl.RefreshSelectedObject
            this.uiFramework.SelectedObject = null;
            // An EmptySelection object, not null, marks the empty selection, so the focus handler
            // does not treat it as a cleared selection to restore.
            var emptySelection = new EmptySelection();
            this.uiFramework.SelectedObject = emptySelection;
            this.lastSelectedObject = this.uiFramework.SelectedObject;
            this.refreshed = true;
        }

        private void ChangeDisconnectableOnClick(object sender, RoutedEventArgs e)
        {
            // Toggles Disconnectable on the device that owns the selected link's configured port
            // named "A".
            if (!(this.diagram.SelectedLink?.Data is ConnectionViewModel connectionViewModel))
            {
                return;
            }

            var deviceVm = this.InitDeviceVm(connectionViewModel);
            if (deviceVm is null)
            {
                return;
            }

            deviceVm.Disconnectable = !deviceVm.Disconnectable;
        }

        /// <summary>
        /// Checks the from-port first and then the to-port, returning the owner of whichever is a
        /// configured EtherCat port named "A". For example, a link from port B of device 1 to port
        /// A of device 2 gives device 2. The result is null if the owner is not an
        /// IEtherCatConfiguredDeviceViewModel.
        /// </summary>
        private IEtherCatConfiguredDeviceViewModel InitDeviceVm(ConnectionViewModel connectionViewModel)
        {
            if (connectionViewModel.PortFrom is IEtherCatConfiguredPortViewModel viewModel)
            {
                // A configured from-port with any other name falls through to the to-port check.
                if (viewModel.PortData.Name == "A")
                {
                    return viewModel.OwnerDevice as IEtherCatConfiguredDeviceViewModel;
                }
            }

            if (!(connectionViewModel.PortTo is IEtherCatConfiguredPortViewModel portViewModel))
            {
                return null;
            }

            if (portViewModel.PortData.Name == "A")
            {
                return portViewModel.OwnerDevice as IEtherCatConfiguredDeviceViewModel;
            }

            return null;
        }

        private void DiagramDeleteSelection()
        {
            // Deferred query: it is evaluated again at the configured-device check below, so it
            // sees the selection as it stands after the virtual devices are removed.
            var selectedNodes = this.diagram.Nodes.Where(x => x.IsSelected);
            if (this.DataContext is not EtherCatTopologyDiagramViewModel viewModel)
            {
                return;
            }

            // ToList takes a snapshot, so removing virtual devices from the catalog does not
            // change the sequence being enumerated.
            foreach (var node in selectedNodes.ToList())
            {
                if (node.Data is VirtualDeviceViewModel virtualDeviceViewModel)
                {
                    viewModel.TopologyEditorViewModel.DevicesCatalog
                        .RemoveVirtualDevice(virtualDeviceViewModel);
                }
            }

            // Configured devices go through the same handler as a diagram delete; that handler
            // uses neither the null sender nor the empty arguments.
            if (selectedNodes.Any(device => device.Data is ConfiguredDeviceViewModel))
            {
                this.DiagramOnSelectionDeleted(null, new DiagramEventArgs());
            }
        }

        private void DiagramOnInitialLayoutCompleted(object sender, DiagramEventArgs e)
        {
            // Model changes are hooked only after the first layout, so changes made while building
            // it do not reach OnModelChanged. The handler then detaches itself, so the hook is
            // added once.
            if (this.diagram.Model != null)
            {
                this.diagram.Model.Changed += this.OnModelChanged;
            }

            this.diagram.InitialLayoutCompleted -= this.DiagramOnInitialLayoutCompleted;
        }

        private void DiagramOnSelectionChanged(object sender, SelectionChangedEventArgs eventArgs)
        {
            // A node selection takes priority over a link selection; with neither, an
            // EmptySelection is pushed.
            if (this.diagram.SelectedNode?.Data is IDeviceViewModel<IDevicePortViewModel> deviceViewModel)
            {
                this.RefreshSelectedDevice(deviceViewModel);
            }
            else if (this.diagram.SelectedLink?.Data is ConnectionViewModel connection)
            {
                this.RefreshSelectedLink(connection);
            }
            else
            {
                this.DeleteSelection();
            }
        }

        private void DiagramOnSelectionDeleted(object sender, DiagramEventArgs diagramEventArgs)
        {
            // Works on the parts still marked as selected when the event fires.
            var selectedParts = this.diagram.SelectedParts;
            if (selectedParts is null || !selectedParts.Any())
            {
                return;
            }

            // If the controller device is being deleted, skip, handling this case here.
            // The topology deinitializes anyway and the devices are removed
            // via callback from a higher level
            if (this.communicationDtm.CurrentState == BelneVel.Dtms.Common.DtmStates.Loaded)
            {
                return;
            }

            // Configured devices are queued from the selection and deleted one by one through
            // their own Delete; virtual devices are removed from the catalog in
            // DiagramDeleteSelection instead.
            var childDevices = new Queue<ConfiguredDeviceViewModel>(
                selectedParts
                    .Where(x => x.Data is ConfiguredDeviceViewModel)
                    .Select(
                        x => (ConfiguredDeviceViewModel)x.Data));

            while (childDevices.Count > 0)
            {
                var configuredDeviceViewModel = childDevices.Dequeue();
                configuredDeviceViewModel.Delete();
            }
        }

        /// <summary>
        /// Produces one entry per node, keyed by system tag, with positions truncated to int: a
        /// node at (152.7, 40.2) is stored as (152, 40).
        /// </summary>
        private List<IAdditionalDeviceInfo> GetDevicePositionSettings()
        {
            return this.GetNodesBySystemTag()
                .Select(
                    kv => new AdditionalDeviceInfo
                    {
                        SystemTag = kv.Key,
                        X = (int)kv.Value.Position.X,
                        Y = (int)kv.Value.Position.Y,
                    }).ToList<IAdditionalDeviceInfo>();
        }

        private List<ITopologyLine> GetLinePositionSettings()
        {
            var result = new List<ITopologyLine>();

            // Each route is named with link.ToString(), which is the name
            // FindTopologyLineOrDefaultForLink later searches for port ids.
            foreach (var link in this.diagram.Links)
            {
                var route = LineRoute.GetLineRoute(
                    link.ToString(),
                    link.Route);

                // Compress runs before ToPoints, so the compressed route is what gets stored.
                route.Compress();
                var points = route.ToPoints();

                result.Add(
                    new TopologyLine(
                        link.ToString(),
                        points));
            }

            return result;
        }

        /// <summary>
        /// Only nodes whose Y lies strictly within plus or minus 120 count as the top band. With
        /// none, the result is 0, so the first placed node lands at X 130.
        /// </summary>
        private double GetMaxXCoordinate()
        {
            var nodesCandidates = this.diagram.Nodes
                .Select(n => n.Position)
                .Where(p => Math.Abs(p.Y) < 120)
                .ToList();

            return nodesCandidates.Any()
                ? nodesCandidates.Max(p => p.X)
                : 0;
        }

        private IDictionary<string, Node> GetNodesBySystemTag()
        {
            // ToDictionary throws if two nodes share a system tag, so system tags must be unique
            // within the diagram.
            return this.diagram.Nodes.ToDictionary(EtherCatDiagramCalculatorHelper.GetSystemTag, n => n);
        }

        private void InitializeUiFrameworkService()
        {
            // The cast requires the DTM's container to be an ISyritiaFdtContainer.
            this.uiFramework = ((ISyritiaFdtContainer)this.communicationDtm.Container).Site.GetService(typeof(IUIFramework2)) as IUIFramework2;
            if (this.uiFramework is not null)
            {
                this.uiFramework.FocusedFrameworkWindowChanged += this.OnFocusedFrameworkWindowChanged;
            }
        }

        private IAdditionalDeviceInfo LoadAdditionalDeviceInfo(IEnumerable<IAdditionalDeviceInfo> deviceInfos, string nodeSystemTag)
        {
            // Null infos yield null, which sends the node to collision placement.
            if (deviceInfos is null)
            {
                return null;
            }

            // The first info whose system tag matches exactly wins.
            return deviceInfos.FirstOrDefault(x => x.SystemTag == nodeSystemTag);
        }

        private void LoadDevicePositions(IDictionary<string, Node> nodesBySystemTag)
        {
            // Saved positions and lines are applied only when the file has device infos and a
            // version of at least 1. Otherwise the whole diagram is laid out automatically, with
            // OptimizeLines as the callback.
            var deviceInformation = TopologyUiInfoSerializer.ReadTopologyLines(this.communicationDtm, this.LoadFileFromObjectStore);
            if (deviceInformation?.AdditionalDeviceInfos != null
                && TopologyVisualEditorView.CheckIfSupportedTopologyVersion(deviceInformation.TopologyVersion))
            {
                this.LoadDevicePositions(nodesBySystemTag, deviceInformation);
                this.LoadLinesPosition(deviceInformation);
            }
            else
            {
                var calculatorHelper = new EtherCatDiagramCalculatorHelper(this.diagram, this.OptimizeLines);
                calculatorHelper.CalculateLayout();
            }
        }

        private void LoadDevicePositions(IDictionary<string, Node> nodesBySystemTag, TopologyUiInfo topologyUiInfo)
        {
            foreach (var keyValuePair in nodesBySystemTag)
            {
                var additionalDeviceInfo = this.LoadAdditionalDeviceInfo(
                    topologyUiInfo.AdditionalDeviceInfos,
                    keyValuePair.Key);

                // For the devices to which there is no saved position information,
                // set positions in some algorithm
                if (additionalDeviceInfo is not null)
                {
                    // Saved coordinates are applied without animation.
                    keyValuePair.Value?.Move(new Point(additionalDeviceInfo.X, additionalDeviceInfo.Y), false);
                }
                else
                {
                    // A node without saved data is placed to the right of the top band,
                    // AddedNodeOffset past the current maximum X.
                    this.ResolveNodesCollision(keyValuePair.Value);
                }
            }
        }

        private void LoadLinesPosition(TopologyUiInfo topologyUiInfo)
        {
            // Saved routes are applied all or nothing: the counts must match, every link must find
            // a line, and every saved line must have at least one point. Otherwise the routes stay
            // as the layout produced them.
            var links = this.diagram.Links.ToList();
            if (topologyUiInfo is null
                || !TopologyVisualEditorView.CheckIfSupportedTopologyVersion(topologyUiInfo.TopologyVersion)
                || !TopologyVisualEditorView.MatchLines(links, topologyUiInfo.TopologyLines))
            {
                return;
            }

            if (!topologyUiInfo.TopologyLines.All(link => link.GetRoute().GetPoints().Any()))
            {
                return;
            }

            this.LoadSavedPositions(links, topologyUiInfo);
        }

        private void LoadSavedPositions(List<Link> links, TopologyUiInfo topologyUiInfo)
        {
            // Set the Position Points for each link.
            foreach (var link in links)
            {
                var savedLink = TopologyVisualEditorView.FindTopologyLineOrDefaultForLink(topologyUiInfo.TopologyLines, link);
                if (savedLink is not null)
                {
                    // Replaces the link's route points with the saved ones.
                    link.Route.Points = savedLink.GetRoute().GetPoints();
                }
                else
                {
                    this.messageNotifier.NotifyError("TopologyVisualEditor_LoadLinePositionsFailed", "could not load topology line");
                }
            }
        }

        private void MenuItemDeleteOnClick(object sender, RoutedEventArgs e)
        {
            this.DiagramDeleteSelection();
        }

        private void MenuItemGridAutoLayoutOnClick(object sender, RoutedEventArgs e)
        {
            // Runs the same full layout and line optimization as the public CalculateLayout.
            var calculatorHelper = new EtherCatDiagramCalculatorHelper(this.diagram, this.OptimizeLines);
            calculatorHelper.CalculateLayout();
        }

        private void OnDeviceAdded(
            object sender,
            IDeviceViewModel<IDevicePortViewModel> addedDeviceViewModel)
        {
            // The layout is updated before the new device's node is looked up and moved beside the
            // top band.
            this.OnDevicesCatalogChanged(sender, addedDeviceViewModel);
            this.ResolveNodesCollision(addedDeviceViewModel);
        }

        private void OnDevicePortsChanged(
            object sender,
            IDeviceViewModel<IDevicePortViewModel> e)
        {
            // The currently selected node is shaken, which need not be the device whose ports
            // changed.
            if (this.diagram.SelectedNode is null)
            {
                return;
            }

            TopologyVisualEditorView.ShakeNode(this.diagram.SelectedNode);
        }

        private void OnDevicesCatalogChanged(
            object sender,
            IDeviceViewModel<IDevicePortViewModel> deviceViewModel)
        {
            this.diagram.UpdateLayout();
        }

        private void OnDiagramLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Nodes are keyed by system tag before the diagram mode is set up; a duplicate tag
            // throws here.
            var nodesBySystemTag = this.GetNodesBySystemTag();

            // Linking is turned off when the DataContext is not an EtherCat diagram view model or
            // is in read-only mode; otherwise a DeviceLinkingTool lets links be drawn.
            if (this.DataContext is not EtherCatTopologyDiagramViewModel viewModel
                || viewModel.ReadOnlyMode)
            {
                this.diagram.LinkingTool = null;
            }
            else
            {
                this.diagram.LinkingTool = new DeviceLinkingTool();
            }

            this.LoadDevicePositions(nodesBySystemTag);
        }

        private void OnDiagramSelectionMoved(object sender, DiagramEventArgs diagramEventArgs)
        {
            // Any selection move marks the view modified, and a later Apply clears the flag.
            if (!this.Modified)
            {
                this.Modified = true;
            }
        }

        private void OnFocusedFrameworkWindowChanged(object sender, EventArgs eventArgs)
        {
            // Restores the last pushed object only when the framework's selection has become null
            // after a push, and only once per push.
            if (this.uiFramework.SelectedObject is null && this.refreshed)
            {
                this.uiFramework.SelectedObject = this.lastSelectedObject;
                this.refreshed = false;
            }
        }

        private void OnLinkReshaped(object sender, DiagramEventArgs e)
        {
            if (!this.Modified)
            {
                this.Modified = true;
            }
        }

        private void OnModelChanged(object sender, ModelChangedEventArgs e)
        {
            // Any other change kind returns immediately; past this check, e.Data is treated as the
            // data of a diagram link.
            if (e.Change != (ModelChange.ModelInserted & ModelChange.KeyFromModelObject))
            {
                return;
            }

            var newLinkModel = e.Data;
            try
            {
                // First throws if no link carries this data, and the catch reports that through
                // the notifier.
                var link = this.diagram.Links.First(x => x.Data == newLinkModel);

                var linkLayoutOptimizer = new LinkLayoutOptimizer(
                   this.diagram.Links.ToList(),
                   TopologyType.EtherCat);
                // Only the new link is moved off the other lines before the whole diagram is laid
                // out again.
                linkLayoutOptimizer.AvoidLineZone(link, TopologyVisualEditorView.AvoidLineOffset);
                this.diagram.LayoutDiagram();
            }
            catch (Exception exception)
            {
                this.messageNotifier.NotifyError("TopologyVisualEditor_LayoutOptimizationFailed", exception.Message);
            }
        }

        private void OnPrinting(object sender, RoutedEventArgs e)
        {
            // Prints the diagram, with the communication DTM passed along for context.
            PrintDiagram.Print(this.diagram, this.communicationDtm);
        }

        private void RefreshSelectedDevice(IDeviceViewModel<IDevicePortViewModel> deviceViewModel)
        {
            this.BindSelectedDeviceData(deviceViewModel);
        }

        private void RefreshSelectedLink(ConnectionViewModel linkViewModel)
        {
            // A connection that is not an EtherCat offline connection reaches BindSelectedLinkData
            // as null.
            this.BindSelectedLinkData(linkViewModel as EtherCatOfflineConnectionViewModel);
        }

        private void ResolveNodesCollision(IDeviceViewModel<IDevicePortViewModel> addedDeviceViewModel)
        {
            // The node is found through the part manager, with the DataContext cast to
            // IDiagramModel as the model to search.
            var node = this.diagram.PartManager.FindNodeForData(addedDeviceViewModel, (IDiagramModel)this.DataContext);
            this.ResolveNodesCollision(node);
        }

        private void ResolveNodesCollision(Node node)
        {
            if (node is null)
            {
                return;
            }

            // For example, with top-band nodes at X 0 and 260, the node moves with animation to
            // (390, 10).
            var xVal = this.GetMaxXCoordinate() + TopologyVisualEditorView.AddedNodeOffset;
            node.Move(new Point(xVal, 10), true);
        }

        private void SubscribeToDevicesCatalogChanges(IDeviceViewModelsCatalog devicesCatalog)
        {
            // A removal only refreshes the layout, while an addition also repositions the new
            // node.
            devicesCatalog.DeviceAdded += this.OnDeviceAdded;
            devicesCatalog.DeviceRemoved += this.OnDevicesCatalogChanged;
            devicesCatalog.DevicePortsChanged += this.OnDevicePortsChanged;
        }

        /// <summary>
        /// Recalculates the layout of the topology.
        /// </summary>
        public void CalculateLayout()
        {
            // Public entry point for a full layout recalculation, with line optimization as the
            // callback.
            var calculatorHelper = new EtherCatDiagramCalculatorHelper(this.diagram, this.OptimizeLines);
            calculatorHelper.CalculateLayout();
        }

        /// <inheritdoc />
        public void Dispose()
        {
            this.Dispose(true);
            // Finalization is suppressed because all cleanup happens in Dispose(bool).
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // At runtime, this control is disposed very long after it was created,
            // thus there is a chance that the UI might not exist anymore at time of disposing.
            this.uiFramework = ((ISyritiaFdtContainer)this.communicationDtm.Container).Site.GetService(typeof(IUIFramework2)) as IUIFramework2;
            if (this.uiFramework is not null)
            {
                this.uiFramework.FocusedFrameworkWindowChanged -= this.OnFocusedFrameworkWindowChanged;
            }

            // The catalog handlers are unhooked only while the DataContext still resolves to an
            // EtherCat devices catalog.
            var devicesCatalog = (this.DataContext as EtherCatTopologyDiagramViewModel)?.TopologyEditorViewModel
                ?.DevicesCatalog as IEtherCatDeviceViewModelsCatalog;
            if (devicesCatalog is not null)
            {
                devicesCatalog.DeviceAdded -= this.OnDeviceAdded;
                devicesCatalog.DeviceRemoved -= this.OnDevicesCatalogChanged;
                devicesCatalog.DevicePortsChanged -= this.OnDevicePortsChanged;
            }
        }
    }
}
