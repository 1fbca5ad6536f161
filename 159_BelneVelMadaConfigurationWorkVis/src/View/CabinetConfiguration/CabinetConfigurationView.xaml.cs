/*
 * Code-behind for a WPF view that shows a cabinet configuration as a GoXam diagram, with one
 * CabinetConfigurationViewModel serving as both DataContext and diagram model. It keeps the
 * framework-wide selection and the diagram selection in step in both directions, and highlights
 * the chain of wires around a selected node. It also adds dropped catalog machines and components
 * to the view model inside one object-store transaction. Deletions reach the view model in two
 * steps: OnSelectionDeleting records the wires and nodes, and OnSelectionDeleted hands them over.
 * The layout name is taken from the Tag of a context-menu item, stored in viewModel.Layout and
 * applied by SelectLayout, both on click and when the diagram loads.
 */
namespace BelneVel.MadaConfiguration.WorkVisual.View.CabinetConfiguration
{
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.ObjectStore.Model;
    using Syritia.UIFramework;

    using BelneVel.AtomsServices;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.MadaConfiguration.Tracing;
    using BelneVel.MadaConfiguration.WorkVisual.ViewModel;
    using BelneVel.MadaConfiguration.WorkVisual.ViewModel.DriveConfiguration;
    using System;
    using System.Windows;
    using System.Linq;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Northwoods.GoXam.Layout;
    using System.Collections.Generic;
    using Atoms.Device;
    using Connections;
    using Northwoods.GoXam;
    using System.ComponentModel;
    using Northwoods.GoXam.Model;
    using Northwoods.GoXam.Tool;
    using Atoms;

    /// <summary>
    /// Interaction logic for CabinetConfigurationView.xaml.
    /// </summary>
    public partial class CabinetConfigurationView : IDisposable
    {
        private readonly IObjectStore objectStore;
        private readonly IUIFramework2 uiFramework;
        private readonly CabinetConfigurationViewModel viewModel;

        /// <summary>
        /// Wires and nodes captured by OnSelectionDeleting and consumed by OnSelectionDeleted; null
        /// means there is nothing to report.
        /// </summary>
        private IList<MadaWire> deletingWires;
        private IList<NodeViewModel> deletingNodes;

        /// <summary>
        /// Set by the first Dispose call so the view model and the layout are disposed only once.
        /// </summary>
        private bool disposed;

        private IOutputWindow logger;

        public CabinetConfigurationView(MadaConfigurationComponentWorkVisual owner, CabinetConfigurationViewModel viewModel)
        {
            this.uiFramework = owner.UIFramework;
            this.objectStore = owner.ObjectStore;
            this.viewModel = viewModel;
            // This subscription works with OnLoaded, which removes the handler before adding it,
            // so a Loaded event after construction does not register it a second time.
            this.uiFramework.SelectedObjectChanged += this.OnSelectedObjectChanged;
            InitializeComponent();
            this.Unloaded += this.OnUnloaded;
            this.Loaded += this.OnLoaded;

            this.DataContext = viewModel;
            // The diagram builds its nodes and links from the view model, the same object used as
            // DataContext.
            this.diagram.Model = viewModel;
            this.diagram.LinkingTool = new ComponentLinkingTool();
            this.diagram.RelinkingTool = new ComponentRelinkingTool();
            this.diagram.PartManager = new ControllerComponentsPartManager(this);
            this.diagram.SelectionChanged += this.SelectionChanged;
            this.diagram.SelectionDeleting += this.OnSelectionDeleting;
            this.diagram.SelectionDeleted += this.OnSelectionDeleted;
            this.diagram.Loaded += this.DiagramLoaded;
            this.diagram.CommandHandler = new CustomCommandHandler();
            this.diagram.PreviewKeyDown += this.OnDiagramPreviewKeyDown;
        }

        /// <summary>
        /// Created on the first get from the shared "BelneVel.MadaConfiguration" output window
        /// unless a value was assigned first.
        /// </summary>
        public IOutputWindow Logger
        {
            get
            {
                return this.logger ?? (this.logger = OutputWindow.GetInstance("BelneVel.MadaConfiguration"));
            }
            set
            {
                this.logger = value;
            }
        }

        /// <summary>
        /// Disposes the view model and the diagram's current layout if that layout implements
        /// IDisposable; repeated calls return at once.
        /// </summary>
        public void Dispose()
        {
            if (this.disposed)
            {
                return;
            }

            this.disposed = true;
            this.viewModel.Dispose();

            var disposable = this.diagram.Layout as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }

        /// <summary>
        /// For each link of the node, yields either that link's wire or, when one end is a
        /// PositionTracker or ExternalResolver, every wire of that end node. Example: node A is
        /// linked to tracker T, which is also linked to B, so the wires A–T and T–B are both
        /// yielded. A wire can be yielded twice, which is harmless because it only sets Highlight.
        /// </summary>
        private static IEnumerable<Wire> GetLinksToHighlight(Node selectedNode)
        {
            if (selectedNode == null)
            {
                yield break;
            }

            var links = selectedNode.LinksConnected;
            foreach (Link link in links)
            {
                Node followerNode;
                if (HasFollowers(link, out followerNode))
                {
                    foreach (Link follower in followerNode.LinksConnected)
                    {
                        yield return (Wire)follower.Data;
                    }
                }
                else
                {
                    yield return (Wire)link.Data;
                }
            }
        }

        /// <summary>
        /// Tests the FromNode first and then the ToNode, so the from side wins when both ends
        /// qualify. If FromNode is null, the method returns false without looking at ToNode.
        /// </summary>
        private static bool HasFollowers(Link link, out Node followerNode)
        {
            if (link.FromNode == null)
            {
                followerNode = null;
                return false;
            }

            var model = link.FromNode.Data as ControllerComponentNodeViewModel;

            if (model != null)
            {
                if (model.ComponentType == nameof(PositionTracker) || model.ComponentType == nameof(ExternalResolver))
                {
                    followerNode = link.FromNode;
                    return true;
                }
            }

            if (link.ToNode == null)
            {
                followerNode = null;
                return false;
            }

            model = link.ToNode.Data as ControllerComponentNodeViewModel;

            if (model != null)
            {
                if (model.ComponentType == nameof(PositionTracker) || model.ComponentType == nameof(ExternalResolver))
                {
                    followerNode = link.ToNode;
                    return true;
                }
            }

            // On a false result the out value is still FromNode; GetLinksToHighlight ignores it in
            // that case.
            followerNode = link.FromNode;

            return false;
        }

        /// <summary>
        /// Acts like a radio group: it unchecks every sibling menu item except the clicked one and
        /// any item whose Tag is "NoLayout" (case-insensitive). It then stores and applies the
        /// clicked item's Tag. A Tag that is not a string becomes null, and SelectLayout treats
        /// null as no layout.
        /// </summary>
        private void ChooseLayout(object sender, RoutedEventArgs e)
        {
            var mouseItem = sender as MenuItem;

            if (mouseItem == null)
            {
                return;
            }

            var parent = mouseItem.Parent as MenuItem;

            if (parent != null)
            {
                foreach (var item in parent.Items)
                {
                    var menuItem = item as MenuItem;
                    if (menuItem == null)
                    {
                        continue;
                    }

                    if (menuItem.Equals(mouseItem))
                    {
                        continue;
                    }

                    string tag = menuItem.Tag as string;
                    if (tag != null && tag.Equals("NoLayout", StringComparison.InvariantCultureIgnoreCase) == true)
                    {
                        continue;
                    }

                    menuItem.IsChecked = false;
                }
            }

            this.viewModel.Layout = mouseItem.Tag as string;
            this.SelectLayout(viewModel.Layout);
        }

        /// <summary>
        /// Clear the highlighting of the links.
        /// </summary>
        private void ClearLinkHighlighting()
        {
            foreach (Link link in this.diagram.Links)
            {
                // Links whose data is not a Wire carry no highlight flag and are skipped.
                Wire wire = link.Data as Wire;
                if (wire == null)
                {
                    continue;
                }

                wire.Highlight = false;
            }
        }

        /// <summary>
        /// Runs once the diagram is loaded, so the stored layout name both checks its menu item and
        /// takes effect on the diagram.
        /// </summary>
        private void DiagramLoaded(object sender, RoutedEventArgs e)
        {
            this.InitMenuItems(this.viewModel.Layout);
            this.SelectLayout(this.viewModel.Layout);
        }

        /// <summary>
        /// Gives each node without stored X and Y metadata a saved position equal to its current
        /// location, so that UserLayout starts from the nodes' present locations. Nodes without a
        /// domain object get a null properties root, and SaveLocation ignores them.
        /// </summary>
        private void EnsureInitialPositions(IEnumerable<Northwoods.GoXam.Node> nodes)
        {
            foreach (var node in nodes)
            {
                var nodeViewModel = node.Data as NodeViewModel;

                IPropertiesNode propertiesRoot;
                if (this.TryGetLocation(nodeViewModel, out propertiesRoot) == false)
                {
                    this.SaveLocation(propertiesRoot, node.Location);
                }
            }
        }

        /// <summary>
        /// Search all links with the specified source and target properties
        /// and return their parts.
        /// </summary>
        /// <param name="connections"></param>
        /// <returns></returns>
        private IEnumerable<Northwoods.GoXam.Part> FindLinks(IEnumerable<IInterfaceConnection> connections)
        {
            List<MadaWire> selectedWires = new List<MadaWire>();
            foreach (IInterfaceConnection connection in connections)
            {
                foreach (var wire in this.viewModel.AllLinks)
                {
                    MadaWire madaWire = wire as MadaWire;
                    if (madaWire != null)
                    {
                        foreach (Connection conn in madaWire.Connections)
                        {
                            if (connection.Source.Equals(conn.ConnectionObject.Source) &&
                                connection.Sink.Equals(conn.ConnectionObject.Sink) &&
                                connection.ConnectionId.Equals(conn.ConnectionObject.ConnectionId))
                            {
                                selectedWires.Add(madaWire);
                                break;
                            }
                        }
                    }
                }
            }

            // Maps the matched wires back to the diagram parts that show them, ready for
            // Diagram.Select.
            return this.diagram.Links.Where(l => selectedWires.Contains(l.Data as MadaWire)).OfType<Part>();
        }

        private void FitToScreenClicked(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;

            if (menuItem == null)
            {
                return;
            }

            // Checked scales the whole diagram uniformly to fit the control; unchecked shows it at
            // natural size.
            this.diagram.Stretch = menuItem.IsChecked ? StretchPolicy.Uniform : StretchPolicy.None;
        }

        /// <summary>
        /// Accepts the payload either as an ObjectDescriptor array or as an object array, which is
        /// converted element by element. A null result means there is no usable payload. A null
        /// data object throws.
        /// </summary>
        private IEnumerable<ObjectDescriptor> GetDropData(IDataObject dataObject)
        {
            if (dataObject == null)
            {
                throw new ArgumentNullException("dataObject");
            }

            try
            {
                if (dataObject.GetDataPresent(ObjectDescriptor.DataFormatName))
                {
                    var dropData = dataObject.GetData(ObjectDescriptor.DataFormatName);

                    var objectDescriptors = dropData as ObjectDescriptor[];
                    if (objectDescriptors != null)
                    {
                        return objectDescriptors;
                    }

                    var objectDescriptorsArray = dropData as object[];
                    if (objectDescriptorsArray != null)
                    {
                        // ArrayList.ToArray throws InvalidCastException if any element is not an
                        // ObjectDescriptor; the catch below logs that and returns null.
                        return (new System.Collections.ArrayList(objectDescriptorsArray)).ToArray(typeof(ObjectDescriptor)) as ObjectDescriptor[];
                    }
                }
            }
            catch (Exception ex)
            {
                MadaLogger.Error(ex.Message);
                return null;
            }

            return null;
        }

        private void HighlightLinkChain(Node selectedNode)
        {
            // Clearing first leaves only the current chain highlighted; a null node just clears
            // everything.
            this.ClearLinkHighlighting();
            foreach (Wire linkToHighlight in GetLinksToHighlight(selectedNode))
            {
                linkToHighlight.Highlight = true;
            }
        }

        /// <summary>
        /// Checks the first top-level layout item whose Tag equals the name; string.Equals(object)
        /// needs a string Tag with the same value. A null name checks nothing.
        /// </summary>
        private void InitMenuItems(string name)
        {
            foreach (var item in this.LayoutRootMenuItmen.Items)
            {
                var menuItem = item as MenuItem;
                if (menuItem != null && name != null && name.Equals(menuItem.Tag))
                {
                    menuItem.IsChecked = true;
                    return;
                }
            }
        }

        private void OnDiagramDragEnter(object sender, DragEventArgs e)
        {
            IEnumerable<ObjectDescriptor> objectDescriptors = this.GetDropData(e.Data);

            // Allows a copy only when the payload holds at least one descriptor; otherwise the
            // drop is refused.
            if (objectDescriptors == null || objectDescriptors.Any() == false)
            {
                e.Effects = DragDropEffects.None;
                return;
            }

            e.Effects = DragDropEffects.Copy;
        }

        private void OnDiagramDrop(object sender, DragEventArgs e)
        {
            IEnumerable<ObjectDescriptor> objectDescriptors = this.GetDropData(e.Data);

            if (objectDescriptors == null)
            {
                return;
            }

            //// Mark start of undo tracking.

            using (OsTrans trans = new OsTrans(this.objectStore, "Adding DragDrop data"))
            {
                foreach (var objectDescriptor in objectDescriptors)
                {
                    IDomainObject o = this.objectStore.ClipboardManager.GetObject(objectDescriptor) as IDomainObject;
                    // Only catalog objects are added. Machines are tested before controller
                    // components, and any other type is ignored.
                    if ((o != null) && this.objectStore.DomainObjectManager.IsCatalogObject(o))
                    {
                        var machine = o as Atoms.KinematicMachine.IKinematicMachine;
                        if (machine != null)
                        {
                            this.viewModel.AddMachine(machine);
                            continue;
                        }

                        var component = o as IControllerComponent;
                        if (component != null)
                        {
                            this.viewModel.AddComponent(component);
                            continue;
                        }
                    }
                }

                // Mark end end of undo tracking.
                trans.EndUpdate();
            }
        }

        private void OnDiagramPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F5)
            {
                // Marking the key handled keeps F5 from being processed further after the view
                // model refreshes.
                this.viewModel.RefreshView("RefreshByF5");
                e.Handled = true;
            }
        }

        /// <summary>
        /// Highlights all links and nodes that should be part of the data chain.
        /// </summary>
        private void OnSelectedObjectChanged(object sender, EventArgs e)
        {
            // Types are tested in a fixed order: machine, controller component, single connection,
            // then a list of selected objects. Anything else clears the highlighting by passing
            // null. Non-connection entries in the list are dropped, and an empty result selects no
            // links.
            var so = this.uiFramework.SelectedObject as ISelectedObject;
            if (so == null)
            {
                return;
            }

            var machine = so.SelectedObject as Atoms.KinematicMachine.IKinematicMachine;
            if (machine != null)
            {
                this.viewModel.HighlightSelectedObject(machine);
                return;
            }

            var component = so.SelectedObject as IControllerComponent;
            if (component != null)
            {
                this.viewModel.HighlightSelectedObject(component);
                return;
            }

            var connection = so.SelectedObject as IInterfaceConnection;
            if (connection != null)
            {
                IEnumerable<Part> links = this.FindLinks(new List<IInterfaceConnection> {connection});
                this.diagram.Select(links);
                return;
            }

            var connections = so.SelectedObjects as IList<object>;
            if (connections != null)
            {
                IEnumerable<Part> links = this.FindLinks(connections.OfType<IInterfaceConnection>());
                this.diagram.Select(links);
                return;
            }

            this.viewModel.HighlightSelectedObject(null);
        }

        /// <summary>
        /// Hands the captured lists to the view model and resets them, so a later deletion cannot
        /// resend the same items.
        /// </summary>
        private void OnSelectionDeleted(object sender, DiagramEventArgs e)
        {
            if (deletingWires != null)
            {
                this.viewModel.OnLinksDeleted(deletingWires);
                this.deletingWires = null;
            }

            if (deletingNodes != null)
            {
                this.viewModel.OnNodesDeleted(deletingNodes);
                this.deletingNodes = null;
            }
        }

        /// <summary>
        /// Records what is about to be deleted. Links whose data is not a MadaWire and nodes whose
        /// data is not a NodeViewModel are dropped, and only Deletable nodes count. An empty list
        /// is stored as null so OnSelectionDeleted skips that call.
        /// </summary>
        private void OnSelectionDeleting(object sender, DiagramEventArgs e)
        {
            var links = this.diagram.SelectedParts.OfType<Link>().Select(l => l.Data as MadaWire).ToList();
            links.RemoveAll(madaWire => madaWire == null);
            this.deletingWires = links.Count > 0 ? links : null;

            var nodes = this.diagram.SelectedParts.OfType<Node>().Where(node => node.Deletable).Select(l => l.Data as NodeViewModel).ToList();
            nodes.RemoveAll(nodeViewModel => nodeViewModel == null);
            this.deletingNodes = nodes.Count > 0 ? nodes : null;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Removing an absent handler does nothing, so remove-then-add leaves exactly one
            // subscription however often Loaded fires.
            this.uiFramework.SelectedObjectChanged -= this.OnSelectedObjectChanged;
            this.uiFramework.SelectedObjectChanged += this.OnSelectedObjectChanged;
        }

        private void OnUnloaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Detaches while unloaded so framework selection changes no longer reach this view;
            // OnLoaded attaches again.
            this.uiFramework.SelectedObjectChanged -= this.OnSelectedObjectChanged;
        }

        /// <summary>
        /// Writes the point as X and Y metadata in its own transaction, unless the properties
        /// contain a "Delete" property. EndUpdate runs in finally, so the transaction is ended even
        /// if a write throws.
        /// </summary>
        private void SaveLocation(IPropertiesNode propertiesRoot, Point point)
        {
            if (propertiesRoot == null)
            {
                return;
            }

            using (OsTrans trans = new OsTrans(propertiesRoot))
            {
                try
                {
                    if (propertiesRoot.ContainsProperty("Delete") == false)
                    {
                        propertiesRoot.SetMetaDataValue("X", point.X);
                        propertiesRoot.SetMetaDataValue("Y", point.Y);
                    }
                }
                finally
                {
                    trans.EndUpdate();
                }
            }
        }

        /// <summary>
        /// "SupplierView" builds a layout from the view model's filter. "UserLayout" first stores
        /// positions for nodes that have none. Null, empty or "None" removes the layout. Any other
        /// name leaves the current layout untouched, because the break skips LayoutDiagram.
        /// </summary>
        private void SelectLayout(string name)
        {
            switch (name)
            {
                case "SupplierView":
                    this.diagram.Layout = new SupplierViewLayout(this.viewModel.Filter);
                    this.diagram.LayoutDiagram();
                    break;
                case "UserLayout":
                    this.EnsureInitialPositions(this.diagram.Nodes);
                    this.diagram.Layout = new UserLayout();
                    this.diagram.LayoutDiagram();
                    break;
                default:
                    {
                        if (string.IsNullOrEmpty(name) == false && name != "None")
                        {
                            break;
                        }

                        this.diagram.Layout = null;
                        this.diagram.LayoutDiagram();
                    }

                    break;
            }
        }

        private void SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Both lists keep null entries for parts whose data is not a Wire or a NodeViewModel;
            // they are passed to the view model like that.
            var selectedWires = this.diagram.SelectedParts.OfType<Link>().Select(l => l.Data as Wire).ToList();

            var selectedNodes = this.diagram.SelectedParts.OfType<Node>().Select(l => l.Data as NodeViewModel).ToList();

            if (selectedWires.Any())
            {
                // All connection objects of the selected MadaWires become the framework selection,
                // with the first one as the primary object.
                var conns = (from link in selectedWires.OfType<MadaWire>()
                             from conn in link.Connections
                             select conn.ConnectionObject).ToList();

                if (conns.Any())
                {
                    this.uiFramework.SelectedObject = new SelectionObject(conns, conns.First());
                }
            }

            this.HighlightLinkChain(this.diagram.SelectedNode);

            // When the selected node is a controller component node, its component replaces any
            // wire selection set just above.
            if (this.diagram.SelectedNode != null)
            {
                var model = this.diagram.SelectedNode.Data as ControllerComponentNodeViewModel;

                if (model != null)
                {
                    this.uiFramework.SelectedObject = new SelectionObject(model.Component);
                }
            }

            this.viewModel.SelectedWires = selectedWires;
            this.viewModel.SelectedNodes = selectedNodes;
            // Asks the context menu to re-render after the view model's selection lists change.
            this.diagram.ContextMenu.InvalidateVisual();
        }

        /// <summary>
        /// Returns true only when the domain object has a properties root with both X and Y
        /// metadata. The root is still returned whenever it exists, so EnsureInitialPositions can
        /// write to it. Example: a root with only X gives false together with that root.
        /// </summary>
        private bool TryGetLocation(NodeViewModel model, out IPropertiesNode propertiesRoot)
        {
            if (model.DomainObject != null)
            {
                propertiesRoot = model.DomainObject.PropertiesRoot;
                if (propertiesRoot == null)
                {
                    return false;
                }

                return propertiesRoot.ContainsMetaData("X") && propertiesRoot.ContainsMetaData("Y");
            }

            propertiesRoot = null;
            return false;
        }

        /// <summary>
        /// Stops the last checked item in a menu group from being unchecked. If no sibling is still
        /// checked, the item is checked again and the event is marked handled. Example:
        /// SupplierView is checked alone and the user clicks it, so it stays checked. Siblings
        /// tagged NoLayout also count as checked here.
        /// </summary>
        private void Unchecked(object sender, RoutedEventArgs e)
        {
            var mouseItem = sender as MenuItem;

            if (mouseItem == null)
            {
                return;
            }

            bool keepStatus = true;
            var parent = mouseItem.Parent as MenuItem;

            if (parent != null)
            {
                foreach (var item in parent.Items)
                {
                    var menuItem = item as MenuItem;
                    if (menuItem == null)
                    {
                        continue;
                    }

                    if (menuItem.Equals(mouseItem) == false && menuItem.IsChecked == true)
                    {
                        keepStatus = false;
                        break;
                    }
                }
            }

            if (keepStatus)
            {
                mouseItem.IsChecked = true;
                e.Handled = true;
            }
        }
    }
}
