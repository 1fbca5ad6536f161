/*
 * Keeps a device-topology diagram in step with its device catalog and stores its layout. When the
 * owner DTM is assigned, the view takes the DTM, its message notifier and the container's UI
 * framework service; when the DataContext is set, it subscribes to catalog and editor events. When
 * the diagram loads, saved node positions are matched to nodes by system tag; after the first
 * layout, saved link routes are applied and model changes start being handled. Selecting a node
 * reads its online or offline data on a worker task and publishes it to the UI framework on the
 * dispatcher, with a version counter that drops stale results. Apply writes the current node
 * positions and link routes back to the object store.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using BelneVel.AtomsServices.Services;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Notifiers;
using BelneVel.Dtms.Base.UserInterface.Common;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.View;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Device;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.ViewModel.Port;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.Model;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.Tools;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.TopologyVisualEditor.View;
using BelneVel.Dtms.Profinet.Infrastructure;
using BelneVel.Dtms.Profinet.Interfaces;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.TopologyVisualEditor.View.Infrastructure;
using BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.TopologyVisualEditor.ViewModel;
using Northwoods.GoXam;
using Northwoods.GoXam.Layout;
using Northwoods.GoXam.Model;
using Point = System.Windows.Point;
using AdditionalDeviceInfo = BelneVel.Dtms.Profinet.Infrastructure.AdditionalDeviceInfo;
using TopologyLine = BelneVel.Dtms.Profinet.Infrastructure.TopologyLine;

namespace BelneVel.Dtms.Profinet.UserInterface.TopologyEditor.TopologyVisualEditor.View
{
    /// <summary>
    ///     Interaction logic for TopologyVisualEditorView.xaml
    /// </summary>
    public partial class TopologyVisualEditorView : IDisposable
    {
        /// <summary>
        /// Horizontal gap in diagram units between the rightmost node of the top band and a newly
        /// placed node.
        /// </summary>
        private const int AddedNodeOffset = 130;

        /// <summary>
        /// Clearance passed to the link optimizer when it moves link routes off each other.
        /// </summary>
        private const int AvoidLineOffset = 20;

        private IProfinetCommunicationDtm communicationDtm;

        /// <summary>
        /// Last object published to the UI framework, restored when a window focus change finds the
        /// selection empty.
        /// </summary>
        private object lastSelectedObject;

        private IDtmMessageNotification messageNotifier;

        /// <summary>
        /// Set when a selection has been published; cleared once OnFocusedFrameworkWindowChanged
        /// restores it, so it is restored at most once per publish.
        /// </summary>
        private bool refreshed;

        private Syritia.UIFramework.IUIFramework2 uiFramework;

        /// <summary>
        /// Incremented on every selection request and every cleared selection; a pending read
        /// publishes only if the counter still holds the value it captured.
        /// </summary>
        private int selectionVersion;

        public TopologyVisualEditorView()
        {
            this.InitializeComponent();
            // The part manager must be set before link elements are rebuilt, so the rebuild uses
            // the device-aware manager.
            this.diagram.PartManager = new DevicePartManager(this);
            this.diagram.PartManager.RebuildLinkElements();
            this.diagram.Loaded += this.OnDiagramLoaded;
            this.diagram.SelectionMoved += this.OnDiagramSelectionMoved;
            this.diagram.LinkReshaped += this.OnLinkReshaped;
            this.diagram.SelectionChanged += this.DiagramOnSelectionChanged;
            this.diagram.SelectionDeleted += this.DiagramOnSelectionDeleted;
            this.diagram.LayoutCompleted += this.DiagramOnLayoutCompleted;
            this.diagram.InitialLayoutCompleted += this.DiagramOnInitialLayoutCompleted;
        }

        public override void Apply()
        {
            // Node positions and link routes are collected before anything is saved, so both
            // describe the same state of the diagram.
            var additionalDeviceInformations = this.GetDevicePositionSettings();
            var topologyLines = this.GetLinePositionSettings();

            this.communicationDtm.SaveDummyTopologyInfo();

            // Saving goes through StoreFileToObjectStore, which writes into the folder that
            // LoadFileFromObjectStore later reads.
            TopologyUiInfoSerializer.SaveTopologyLines(
                new TopologyUiInfo(topologyLines, additionalDeviceInformations),
                this.communicationDtm,
                this.StoreFileToObjectStore);

            // Only the flag is reset here; the data is saved whether or not anything was marked
            // modified.
            if (this.Modified)
            {
                this.Modified = false;
            }
        }

        protected override void OnOwnerDtmChanged(IDtmBase ownerDtm)
        {
            // A null owner leaves the previous DTM, notifier and UI framework service in place.
            if (ownerDtm == null)
            {
                return;
            }

            // The owner must implement IProfinetCommunicationDtm, otherwise the cast throws
            // InvalidCastException.
            this.communicationDtm = (IProfinetCommunicationDtm)ownerDtm;
            this.messageNotifier = this.communicationDtm.DtmMessageNotifier;
            this.InitializeUiFrameworkService();
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Only a DataContext change triggers subscriptions; the new context must be a
            // ProfinetTopologyDiagramViewModel for the cast to succeed.
            if (e.Property.Name != "DataContext")
            {
                return;
            }

            var topologyViewModel = ((ProfinetTopologyDiagramViewModel)this.DataContext).TopologyEditorViewModel;
            this.SubscribeToDevicesCatalogChanges(topologyViewModel.DevicesCatalog);
            this.SubscribeToTopologyEditorChanges(topologyViewModel);
        }

        private static SelectedDeviceData GetOfflineDeviceData(IDeviceDtmViewModel<IDevicePortViewModel> deviceDtmViewModel)
        {
            return new SelectedDeviceData(deviceDtmViewModel.DeviceDtm);
        }

        private static async Task<SelectedDeviceData> GetOnlineDeviceData(IDeviceOnlineProxy deviceOnlineProxy)
        {
            // The online response is cast with as, so data that is not IPnioResponseData reaches
            // SelectedDeviceData as null.
            return new SelectedDeviceData(await deviceOnlineProxy.ReadDeviceOnlineDataAsync().ConfigureAwait(false) as IPnioResponseData);
        }

        /// <summary>
        /// Live data is preferred over configuration data: an online device with a proxy is read
        /// through the proxy, otherwise a DTM-backed device yields its offline data, and anything
        /// else yields null.
        /// </summary>
        private static async Task<SelectedDeviceData> GetSelectedDeviceData(IDeviceViewModel<IDevicePortViewModel> deviceViewModel)
        {
            if (deviceViewModel is IDeviceViewModel<VirtualPortViewModel>)
            {
                var onlineDeevice = (IDeviceViewModel<VirtualPortViewModel>)deviceViewModel;
                if (onlineDeevice.IsOnline && onlineDeevice.DeviceOnlineProxy != null)
                {
                    return await GetOnlineDeviceData(onlineDeevice.DeviceOnlineProxy).ConfigureAwait(false);
                }
            }

            var deviceDtmViewModel = deviceViewModel as IDeviceDtmViewModel<IDevicePortViewModel>;
            if (deviceViewModel.IsOnline && deviceViewModel.DeviceOnlineProxy != null)
            {
                return await GetOnlineDeviceData(deviceViewModel.DeviceOnlineProxy).ConfigureAwait(false);
            }

            if (deviceDtmViewModel != null)
            {
                return GetOfflineDeviceData(deviceDtmViewModel);
            }

            return null;
        }

        private static string GetSystemTag(Node diagramNode)
        {
            var deviceViewModel = (IDeviceViewModel<IDevicePortViewModel>)diagramNode.Data;
            // Devices with a DTM are keyed by the DTM system tag; others fall back to the station
            // name's Punycode form. The station name must implement IProfinetNameOfStation, or the
            // cast throws.
            return (deviceViewModel as IDeviceDtmViewModel<IDevicePortViewModel>)?.DeviceDtm?.SystemTag ?? ((IProfinetNameOfStation)deviceViewModel.StationName).Punycode;
        }

        /// <summary>
        /// Saved routes fit only if both lists have the same length and each link's ToString
        /// matches the saved name at the same index. For example, links [A, B] against saved [B, A]
        /// do not match, so no saved routes are applied.
        /// </summary>
        private static bool MatchLines(IList<Link> links, IList<ITopologyLine> savedLinks)
        {
            if (links.Count != savedLinks.Count)
            {
                return false;
            }

            for (var i = 0; i < links.Count; i++)
            {
                var x = links[i].ToString();
                var y = savedLinks[i].Name;

                if (x != y)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Moves the node 3 units right without animation, then 3 units left with animation, so its
        /// final position is unchanged; a node at X = 100 passes through 103 and returns to 100.
        /// </summary>
        private static void ShakeNode(Node node)
        {
            if (node == null)
            {
                return;
            }

            node.Move(new Point(node.Position.X + 3, node.Position.Y), false);
            node.Move(new Point(node.Position.X - 3, node.Position.Y), true);
        }

        private void AutomaticLayoutConfiguration()
        {
            this.diagram.LayoutDiagram();
        }

        /// <summary>
        /// The returned task is not started; RefreshSelectedDevice starts it. The captured version
        /// lets the dispatcher callback detect that a newer selection or a clear happened in the
        /// meantime. For example, selecting A takes version 1 and then selecting B takes version 2;
        /// if A's read finishes last, its callback sees 1 ≠ 2 and discards its result.
        /// </summary>
        private Task BindSelectedData(IDeviceViewModel<IDevicePortViewModel> deviceViewModel)
        {
            var version = ++this.selectionVersion;
            return new Task(() =>
                {
                    var x = GetSelectedDeviceData(deviceViewModel);
                    // Blocks the worker thread until the device data is read; the result is then
                    // marshalled to the UI thread by Dispatcher.Invoke.
                    var result = x.GetAwaiter().GetResult();
                    this.Dispatcher.Invoke(new Action(() =>
                        {
                            if (version != this.selectionVersion)
                            {
                                return;
                            }

                            uiFramework.SelectedObject = null;
                            uiFramework.SelectedObject = result;

                            this.lastSelectedObject = uiFramework.SelectedObject;
                            this.refreshed = true;
                        }));
                });
        }

        private void DeleteSelection()
        {
            // Bumping the version makes any pending device read discard its result instead of
            // overwriting the empty selection.
            this.selectionVersion++;
            uiFramework.SelectedObject = null;
            var selectedObject = new EmptySelection();
            uiFramework.SelectedObject = selectedObject;
            this.lastSelectedObject = uiFramework.SelectedObject;
            this.refreshed = true;
        }

        private void DiagramDeleteSelection()
        {
            // The query is lazy. ToList fixes the selected nodes before removal, while Any below
            // runs the query again against the nodes that remain after the virtual devices are
            // removed.
            var selectedDevices = this.diagram.Nodes.Where(x => x.IsSelected);

            var deviceEnumerable = this.DataContext as ProfinetTopologyDiagramViewModel;
            if (deviceEnumerable == null)
            {
                return;
            }

            foreach (var device in selectedDevices.ToList())
            {
                if (device.Data is VirtualDeviceViewModel deviceForRemoval)
                {
                    deviceEnumerable.TopologyEditorViewModel.DevicesCatalog.RemoveVirtualDevice(deviceForRemoval);
                }
            }

            // Configured devices are deleted through the same path as the diagram's own
            // SelectionDeleted event.
            if (selectedDevices.Any(device => device.Data is ConfiguredDeviceViewModel))
            {
                this.DiagramOnSelectionDeleted(null, new DiagramEventArgs());
            }
        }

        private void DiagramOnInitialLayoutCompleted(object sender, DiagramEventArgs e)
        {
            // Saved link routes are applied before the model change handler is attached.
            this.LoadLinesPosition();
            if (this.diagram.Model != null)
            {
                this.diagram.Model.Changed += this.OnModelChanged;
            }
        }

        private void DiagramOnLayoutCompleted(object sender, DiagramEventArgs diagramEventArgs)
        {
            var diagramLayout = this.diagram.Layout;
            // Grid and circular layouts run once; afterwards the diagram goes back to a plain
            // DiagramLayout, so later LayoutDiagram calls do not run that arrangement again.
            if (diagramLayout is GridLayout || diagramLayout is CircularLayout)
            {
                this.RevertLayout();
            }

            if (this.diagram.Links == null)
            {
                return;
            }

            // Optimizer failures are reported through the notifier and do not propagate out of the
            // layout event.
            try
            {
                new LinkLayoutOptimizer(this.diagram.Links.ToList(), TopologyType.Ethernet).AvoidLineZone(AvoidLineOffset);
            }
            catch (Exception e)
            {
                this.messageNotifier.NotifyError("TopologyVisualEditor_LayoutOptimizationFailed", e.Message);
            }
        }

        private void DiagramOnSelectionChanged(object sender, SelectionChangedEventArgs eventArgs)
        {
            // Any selected node starts a data refresh; no selected node publishes an
            // EmptySelection.
            if (this.diagram.SelectedNode != null)
            {
                this.RefreshSelectedDevice();
            }
            else
            {
                this.DeleteSelection();
            }
        }

        private void DiagramOnSelectionDeleted(object sender, DiagramEventArgs diagramEventArgs)
        {
            var selectedParts = this.diagram.SelectedParts;
            if (selectedParts == null || selectedParts.Any() == false)
            {
                return;
            }

            // Deletion is skipped while the communication DTM is in the Initialized state.
            if (this.communicationDtm.CurrentState == DtmState.Initialized)
            {
                return;
            }

            // The configured devices are copied into a queue first, so Delete calls that change
            // the diagram do not alter a sequence that is still being enumerated.
            var removedConfiguredDevices = new Queue<ConfiguredDeviceViewModel>(selectedParts.Where(x => x.Data is ConfiguredDeviceViewModel).Select(x => (ConfiguredDeviceViewModel)x.Data));

            while (removedConfiguredDevices.Count > 0)
            {
                removedConfiguredDevices.Dequeue().Delete();
            }
        }

        private List<IAdditionalDeviceInfo> GetDevicePositionSettings()
        {
            // Keys come from GetSystemTag, which is the same key LoadDevicePositions uses to
            // restore positions.
            return this.GetNodesBySystemTag()
                .Select(kv => (IAdditionalDeviceInfo)new AdditionalDeviceInfo(kv.Key, kv.Value.Position))
                .ToList();
        }

        private List<ITopologyLine> GetLinePositionSettings()
        {
            var topologyLines = new List<ITopologyLine>();
            foreach (var link in this.diagram.Links)
            {
                // Each link's ToString serves as the saved line name, which MatchLines compares on
                // reload; the route is compressed before it is converted to points.
                var lineRoute = LineRoute.GetLineRoute(link.ToString(), link.Route);
                lineRoute.Compress();
                var points = lineRoute.ToPoints();
                topologyLines.Add(new TopologyLine(link.ToString(), points));
            }

            return topologyLines;
        }

        private double GetMaxXCoordinate()
        {
            // Only nodes whose Y lies strictly between -120 and 120 count. For nodes at (0,0),
            // (150,50) and (400,300), the result is 150. With no such nodes, the result is 0.
            var positions = this.diagram.Nodes.Select(n => n.Position).Where(p => Math.Abs(p.Y) < 120).ToList();
            if (positions.Any() == false)
            {
                return 0;
            }

            return positions.Max(p => p.X);
        }

        private Node GetNodes(Button button)
        {
            // Returns null when the button is not inside a node, and ShakeNode then does nothing.
            return Part.FindAncestor<Node>(button);
        }

        private IDictionary<string, Node> GetNodesBySystemTag()
        {
            // System tags must be unique across nodes, because ToDictionary throws on a duplicate
            // key.
            return this.diagram.Nodes.ToDictionary(GetSystemTag, n => n);
        }

        private void InitializeUiFrameworkService()
        {
            // The UI framework service is taken from the container's site; if it is absent, the
            // field stays null and no focus handler is attached.
            this.uiFramework = ((Syritia.Fdt.Container.ISyritiaFdtContainer)this.communicationDtm.Container).Site.GetService(typeof(Syritia.UIFramework.IUIFramework2)) as Syritia.UIFramework.IUIFramework2;

            if (this.uiFramework != null)
            {
                this.uiFramework.FocusedFrameworkWindowChanged += this.OnFocusedFrameworkWindowChanged;
            }
        }

        private void LoadDevicePositions(IDictionary<string, Node> nodesBySystemTag)
        {
            // The null-conditional leaves the saved infos null when nothing can be read, and every
            // node then takes the collision fallback.
            var additionalDeviceInformations = TopologyUiInfoSerializer.ReadTopologyLines(this.communicationDtm, this.LoadFileFromObjectStore)?.AdditionalDeviceInfos;
            foreach (var kv in nodesBySystemTag)
            {
                var additionalInformation = this.LoadAdditionalDeviceInfo(additionalDeviceInformations, kv.Key);
                if (additionalInformation != null)
                {
                    kv.Value?.Move(new Point(additionalInformation.X, additionalInformation.Y), false);
                }
                else
                {
                    // Each fallback recomputes the rightmost X in the top band, so unsaved nodes
                    // line up in a row. With existing nodes up to X = 150, the first unsaved node
                    // goes to 280 and the next goes to 410.
                    this.ResolveNodesCollision(kv.Value);
                }
            }
        }

        private IAdditionalDeviceInfo LoadAdditionalDeviceInfo(IEnumerable<IAdditionalDeviceInfo> additionalDeviceInfos, string nodeSystemTag)
        {
            if (additionalDeviceInfos == null)
            {
                return null;
            }

            // When several entries share a tag, the first one wins; no match returns null.
            return additionalDeviceInfos.FirstOrDefault(x => x.SystemTag == nodeSystemTag);
        }

        private void LoadLinesPosition()
        {
            var links = this.diagram.Links.ToList();
            var savedLines = TopologyUiInfoSerializer.ReadTopologyLines(this.communicationDtm, this.LoadFileFromObjectStore)?.TopologyLines;
            // Saved routes are used only when they line up one-to-one with the current links;
            // otherwise the links keep their computed routes.
            if (savedLines == null || !MatchLines(links, savedLines))
            {
                return;
            }

            // Nothing is applied if any saved line has an empty route, so no link is left without
            // points.
            if (savedLines.All(link => link.GetRoute().GetPoints().Any()))
            {
                for (var i = 0; i < savedLines.Count; i++)
                {
                    // A failure on one link is reported, and the loop still restores the remaining
                    // links.
                    try
                    {
                        links[i].Route.Points = savedLines[i].GetRoute().GetPoints();
                    }
                    catch (Exception e)
                    {
                        this.messageNotifier.NotifyError("TopologyVisualEditor_LoadLinePositionsFailed", e.Message);
                    }
                }
            }
        }

        private void StoreFileToObjectStore(IServiceProvider serviceProvider, string path, string name)
        {
            new StoreDataManager(TopologyUiInfoSerializer.FolderNameForTopology).Store(path, name, serviceProvider);
        }

        private Stream LoadFileFromObjectStore(IServiceProvider serviceProvider, string path)
        {
            return new StoreDataManager(TopologyUiInfoSerializer.FolderNameForTopology).Load(path, serviceProvider);
        }

        private void MenuItemCircleAutoLayoutOnClick(object sender, RoutedEventArgs e)
        {
            this.diagram.Layout = new CircularLayout();
            this.AutomaticLayoutConfiguration();
        }

        private void MenuItemDeleteOnClick(object sender, RoutedEventArgs e)
        {
            this.DiagramDeleteSelection();
        }

        private void MenuItemGridAutoLayoutOnClick(object sender, RoutedEventArgs e)
        {
            // Cells are 200 × 200 and wrap after 6 columns, so 13 devices fill rows of 6, 6 and 1.
            this.diagram.Layout = new GridLayout { CellSize = new Size(200, 200), WrappingColumn = 6 };
            this.AutomaticLayoutConfiguration();
        }

        private void OnDeviceAdded(object sender, IDeviceViewModel<IDevicePortViewModel> addedDeviceViewModel)
        {
            // The diagram is laid out again first; then the new node is placed right of the top
            // band.
            this.OnDevicesCatalogChanged(sender, addedDeviceViewModel);
            this.ResolveNodesCollision(addedDeviceViewModel);
        }

        private void OnDevicePortsChanged(object sender, IDeviceViewModel<IDevicePortViewModel> e)
        {
            if (this.diagram.SelectedNode == null)
            {
                return;
            }

            // Shakes whichever node is selected, which is not necessarily the device whose ports
            // changed.
            ShakeNode(this.diagram.SelectedNode);
        }

        private void OnDevicesCatalogChanged(object sender, IDeviceViewModel<IDevicePortViewModel> deviceViewModel)
        {
            this.diagram.LayoutDiagram();
        }

        private void OnDiagramLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            var nodesBySystemTag = this.GetNodesBySystemTag();

            var diagramViewModel = this.DataContext as ProfinetTopologyDiagramViewModel;
            // A missing view model or read-only mode removes the linking tool, so the user cannot
            // draw links.
            if (diagramViewModel == null || diagramViewModel.ReadOnlyMode)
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
            if (!this.Modified)
            {
                this.Modified = true;
            }
        }

        private void OnFocusedFrameworkWindowChanged(object sender, EventArgs eventArgs)
        {
            // Restores the last published object only when the framework's selection has become
            // null since the last publish.
            if (uiFramework.SelectedObject == null && this.refreshed)
            {
                uiFramework.SelectedObject = this.lastSelectedObject;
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
            // Only link replacement is handled. First throws when no link carries the new data,
            // and that case is reported through the notifier like an optimizer failure.
            if (e.Change == ModelChange.ReplaceLinkModel)
            {
                var newLinkModel = e.Data;
                try
                {
                    var link = this.diagram.Links.First(x => x.Data == newLinkModel);
                    // Only the replaced link is moved off the others; the relayout afterwards also
                    // runs the full optimizer pass in DiagramOnLayoutCompleted.
                    new LinkLayoutOptimizer(this.diagram.Links.ToList(), TopologyType.Ethernet).AvoidLineZone(link, AvoidLineOffset);
                    this.diagram.LayoutDiagram();
                }
                catch (Exception ex)
                {
                    this.messageNotifier.NotifyError("TopologyVisualEditor_LayoutOptimizationFailed", ex.Message);
                }
            }
        }

        private void OnPrinting(object sender, RoutedEventArgs e)
        {
            PrintDiagram.Print(this.diagram, this.communicationDtm);
        }

        private void PlusPortClick(object sender, RoutedEventArgs e)
        {
            ShakeNode(this.GetNodes(e.Source as Button));
        }

        private void RefreshSelectedDevice()
        {
            if (!(this.diagram.SelectedNode?.Data is IDeviceViewModel<IDevicePortViewModel> selectedDevice))
            {
                return;
            }

            this.BindSelectedData(selectedDevice).Start();
        }

        private void RemovePortClick(object sender, RoutedEventArgs e)
        {
            ShakeNode(this.GetNodes(e.Source as Button));
        }

        private void ResolveNodesCollision(IDeviceViewModel<IDevicePortViewModel> addedDeviceViewModel)
        {
            // Looks up the node for the view model, using the DataContext as the diagram model; a
            // missing node is ignored by the overload below.
            var node = this.diagram.PartManager.FindNodeForData(addedDeviceViewModel, (IDiagramModel)this.DataContext);
            this.ResolveNodesCollision(node);
        }

        private void ResolveNodesCollision(Node node)
        {
            if (node == null)
            {
                return;
            }

            // Animates the node to Y = 0 and AddedNodeOffset past the rightmost node in the top
            // band, for example to X = 280 when the rightmost such node is at 150.
            node.Move(new Point(this.GetMaxXCoordinate() + AddedNodeOffset, 0), true);
        }

        private void RevertLayout()
        {
            this.diagram.Layout = new DiagramLayout();
        }

        private void SubscribeToDevicesCatalogChanges(IDeviceViewModelsCatalog devicesCatalog)
        {
            devicesCatalog.DeviceAdded += this.OnDeviceAdded;
            devicesCatalog.DeviceRemoved += this.OnDevicesCatalogChanged;
            devicesCatalog.DevicePortsChanged += this.OnDevicePortsChanged;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The service is fetched again from the container, which requires OnOwnerDtmChanged to
            // have set the communication DTM beforehand.
            this.uiFramework = ((Syritia.Fdt.Container.ISyritiaFdtContainer)this.communicationDtm.Container).Site.GetService(typeof(Syritia.UIFramework.IUIFramework2)) as Syritia.UIFramework.IUIFramework2;

            if (this.uiFramework != null)
            {
                this.uiFramework.FocusedFrameworkWindowChanged -= this.OnFocusedFrameworkWindowChanged;
            }

            // Removes the same three handlers that SubscribeToDevicesCatalogChanges added, if the
            // DataContext still exposes a catalog.
            var catalogDevices = (this.DataContext as ProfinetTopologyDiagramViewModel)?.TopologyEditorViewModel?.DevicesCatalog;
            if (catalogDevices != null)
            {
                catalogDevices.DeviceAdded -= this.OnDeviceAdded;
                catalogDevices.DeviceRemoved -= this.OnDevicesCatalogChanged;
                catalogDevices.DevicePortsChanged -= this.OnDevicePortsChanged;
            }
        }
    }
}
