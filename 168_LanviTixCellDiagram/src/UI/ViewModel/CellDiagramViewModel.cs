/*
 * Builds a tree of cell diagram nodes from the imported structure providers and shows it either by
 * hierarchy or by category, keeping the tree selection and the application's selection manager in
 * step. Provider structure changes, interface changes and layout load or close all go through
 * OnStructureProviderChanged. That handler either retires the current roots at once or defers
 * until the simulation state changes, then schedules a delayed refresh. The refresh rebuilds the
 * active root on the UI dispatcher, passes the retired root in for expansion state, and reselects
 * the last selected node from a stored path. Tag filters hide and show nodes, and the
 * updateSelection flag stops selection changes from echoing between the tree and the selection
 * manager.
 */
namespace LanviTix.CellDiagram.UI.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;
    using Caliburn.Micro;
    using Implementation;
    using Implementation.Utils;
    using Interfaces;
    using Interfaces.Nodes;
    using BelneVel.CoreUtil.Misc;
    using Properties;
    using ProgrammingCore;
    using UI.View;
    using LanviTix.CellDiagram.Util;
    using TelveVo.Create3D;
    using TelveVo.UX.Shared;
    using ICategoryNode = Interfaces.Nodes.ICategoryNode;
    using INamed = TelveVo.Create3D.INamed;
    using SimulationStateChangedEventArgs = ProgrammingCore.SimulationStateChangedEventArgs;

    /// <summary>
    /// Exported to MEF as a dockable screen; all dependencies are injected through the importing
    /// constructor.
    /// </summary>
    [Export(typeof(IDockableScreen))]
    public class CellDiagramViewModel : DockableScreen, ICellDiagramViewModel, IDisposable
    {
        /// <summary>
        /// Separates a controller node's name from a node's AutomationId in lastSelectedNode, so
        /// "Ctrl/17" splits into two parts.
        /// </summary>
        private const char SplitCar = '/';

        /// <summary>
        /// One list instance is kept and refreshed on every read of AdditionalFilterTags, so
        /// bindings keep seeing the same collection.
        /// </summary>
        private readonly IList<CheckableActionItem> additionalFilterTags = new List<CheckableActionItem>();

        private readonly IApplication application;

        private readonly ICustomizationService customization;

        private readonly DelayInvoker delayInvokeUiRefresh;

        private readonly InterfacesObserver interfacesObserver;

        private readonly IRenderService renderService;

        private readonly ISelectionManager selectionManager;

        private readonly ISimulationControl simulationControl;

        private readonly IEnumerable<IStructureProvider> structureProviders;

        private bool disposed;

        private bool filterForAll;

        private bool filterForControllers;

        private bool filterForOthers;

        private bool filterForSafety;

        /// <summary>
        /// Either "ControllerName/AutomationId" or a bare AutomationId; null means there is nothing
        /// to reselect after a refresh.
        /// </summary>
        private string lastSelectedNode;

        /// <summary>
        /// Set when a structure change arrives during simulation initialization or while the
        /// hierarchy tree is empty; SimulationStateChanging clears it and SimulationStateChanged
        /// consumes it.
        /// </summary>
        private bool refreshAfterSimulationStateChanged;

        /// <summary>
        /// The Back fields hold the roots retired by ClearRoot; they feed expansion state into
        /// CreateRoot and are disposed on the next ClearRoot.
        /// </summary>
        private CellDiagramNodeView rootByCategory = CellDiagramNodeView.Empty;

        private CellDiagramNodeView rootByCategoryBack;

        private CellDiagramNodeView rootByHierarchy = CellDiagramNodeView.Empty;

        private CellDiagramNodeView rootByHierarchyBack;

        private CellDiagramView view;

        /// <summary>
        /// False while this class itself pushes a selection in either direction, so the change
        /// event that results is ignored instead of echoed back.
        /// </summary>
        private bool updateSelection = true;

        [ImportingConstructor]
        public CellDiagramViewModel([ImportMany] IEnumerable<IStructureProvider> structureProviders, [Import] ISelectionManager selectionManager, [Import] IApplication application, [Import] ICustomizationService customization, [Import] IRenderService renderService, [Import] ISimulationControl simulationControl, [Import] IEventAggregator eventAggregator)
        {
            // Each required dependency throws ArgumentNullException when null.
            this.structureProviders = structureProviders ?? throw new ArgumentNullException(nameof(structureProviders));
            this.selectionManager = selectionManager ?? throw new ArgumentNullException(nameof(selectionManager));
            this.application = application ?? throw new ArgumentNullException(nameof(application));
            this.customization = customization ?? throw new ArgumentNullException(nameof(customization));
            this.renderService = renderService ?? throw new ArgumentNullException(nameof(renderService));
            this.simulationControl = simulationControl ?? throw new ArgumentNullException(nameof(simulationControl));

            SetUiParameter();
            SubscribeToStructureChanged();

            application.LayoutLoaded += OnLayoutLoaded;
            selectionManager.SelectionChanged += SelectionManagerOnSelectionChanged;
            simulationControl.SimulationStateChanging += OnSimulationStateChanging;
            simulationControl.SimulationStateChanged += OnSimulationStateChanged;

            // Hierarchy is the starting arrangement, so Root first returns rootByHierarchy.
            ShowComponentsByHierarchy = true;

            interfacesObserver = new InterfacesObserver(application);
            interfacesObserver.InterfaceChanged += OnStructureProviderChanged;

            // Refreshes requested through CallActionDelayed run StartRefreshUi after a 500 ms
            // delay rather than at once.
            delayInvokeUiRefresh = new DelayInvoker(StartRefreshUi, TimeSpan.FromMilliseconds(500));
            application.LayoutClosing += Application_OnLayoutClosing;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The view is created once and bound to this instance; NodeMouseDoubleClick, RefreshUi and
        /// UpdateSelectedNodes dereference it, so GetView must have run before they are used.
        /// </summary>
        public override object GetView(object context = null)
        {
            if (view == null)
            {
                view = new CellDiagramView
                {
                    DataContext = this
                };
            }

            return view;
        }

        public IWindow3D ActiveWindow => application.ActiveWindow;

        public CellDiagramNodeView Root => ShowComponentsByHierarchy ? rootByHierarchy : rootByCategory;

        public bool ShowComponentsByHierarchy { get; private set; }

        public void Collapse()
        {
            Root.SetIsExpandedForAllNodes(false);
        }

        public void Expand()
        {
            Root.SetIsExpandedForAllNodes(true);
        }

        /// <summary>
        /// Collects the visual objects of every selected node, dropping nodes without a Node or
        /// VisualObject, and moves the camera only when at least one remains.
        /// </summary>
        public void NodeMouseDoubleClick(NodeMouseButtonEventArgs args)
        {
            var objectsOfSelectedNode = view.TreeViewEx.SelectedNodes.OfType<CellDiagramNodeView>().ToList().Select(x => x.Node?.VisualObject).OfType<IVisualObject>();

            if (objectsOfSelectedNode.Any())
            {
                AdjectCameraFocus(objectsOfSelectedNode);
            }
        }

        /// <summary>
        /// Dims the remove icon to half opacity when the pointer leaves; the mouse-over handler
        /// restores full opacity.
        /// </summary>
        public void RemoveIconButtonOnMouseLeave(object sender, MouseEventArgs e)
        {
            if (sender is SvgImage buttonImage)
            {
                buttonImage.Opacity = 0.5;
            }
        }

        public void RemoveIconButtonOnMouseOver(object sender, MouseEventArgs e)
        {
            if (sender is SvgImage buttonImage)
            {
                buttonImage.Opacity = 1;
            }
        }

        /// <summary>
        /// Pushes a tree selection into the selection manager. If every selected node is a category
        /// node, the valid sim components beneath them are selected. Otherwise, or if that finds
        /// none, each node is adapted one by one. An empty selection passes the All check, collects
        /// nothing and sets nothing.
        /// </summary>
        public void SelectedNodesChanged(object source, SelectedNodesChangedEventArgs args)
        {
            if (!(source is TreeViewEx treeViewEx) || !updateSelection)
            {
                return;
            }

            var selectedNodes = treeViewEx.SelectedNodes;
            SetLastSelection(selectedNodes);

            var selectedObjects = new List<object>();
            if (selectedNodes.Cast<ICellDiagramNodeView>().All(x => x.Node is ICategoryNode))
            {
                selectedObjects.AddRange(CollectSimComponents(selectedNodes, false));
            }

            if (!selectedObjects.Any())
            {
                selectedObjects.AddRange(GetAdaptedNodes(selectedNodes));
            }

            if (selectedObjects.Any())
            { 
                // Suppresses SelectionManagerOnSelectionChanged while the manager is updated, and
                // the finally block restores the flag even if SetSelection throws.
                updateSelection = false;
                try
                {
                    selectionManager.Clear();
                    selectionManager.SetSelection(selectedObjects, selectedObjects.Count > 1);
                }
                finally
                {
                    updateSelection = true;
                }
            }
        }

        /// <summary>
        /// Does nothing if the category view is already shown; otherwise flips the flag on the UI
        /// dispatcher and rebuilds at once through RefreshUi instead of the delayed path.
        /// </summary>
        public void ShowComponentsByCategoryAction()
        {
            void Action()
            {
                ShowComponentsByHierarchy = false;
            }

            if (!ShowComponentsByHierarchy)
            {
                return;
            }

            Application.Current.Dispatcher.Invoke(Action);
            RefreshUi();
        }

        public void ShowComponentsByHierarchyAction()
        {
            void Action()
            {
                ShowComponentsByHierarchy = true;
            }

            if (ShowComponentsByHierarchy)
            {
                return;
            }

            Application.Current.Dispatcher.Invoke(Action);
            RefreshUi();
        }

        public void ToggleIsInvisibleContentShown(object sender)
        {
            ActiveWindow.Render();
        }

        /// <summary>
        /// When no simulation is initializing and the hierarchy tree has content, both roots are
        /// retired now. Otherwise a refresh is also armed for the next simulation state change.
        /// Either way a delayed refresh is scheduled.
        /// </summary>
        internal void OnStructureProviderChanged(object sender, EventArgs e)
        {
            if (!simulationControl.IsInitializingSimulation && rootByHierarchy.Children.Any())
            {
                ClearRoot();
            }
            else
            {
                refreshAfterSimulationStateChanged = true;
            }

            delayInvokeUiRefresh.CallActionDelayed();
        }

        /// <summary>
        /// Only the first call with disposing true detaches the providers and the interface
        /// observer and disposes the delay invoker; later calls just keep disposed true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed & disposing)
            {
                UnSubscribeToStructureChanged();
                interfacesObserver.InterfaceChanged -= OnStructureProviderChanged;
                delayInvokeUiRefresh.Dispose();
            }

            disposed = true;
        }

        /// <summary>
        /// For each selected node, walks its descendants and keeps the visual objects that are
        /// valid sim components. With collectOnlySimComponents true, one non-category node lacking
        /// a visual object makes the whole result empty; the only caller here passes false.
        /// </summary>
        private static IEnumerable<ISimComponent> CollectSimComponents(IEnumerable<TreeNodeEx> selectedNodes, bool collectOnlySimComponents)
        {
            var simComponents = new List<ISimComponent>();

            foreach (var node in selectedNodes.OfType<CellDiagramNodeView>())
            {
                var nodes = node.GetAllChildNodesRecursive().Select(x => x.Content).OfType<INode>();

                if (collectOnlySimComponents)
                {
                    if (nodes.Any(x => !(x is ICategoryNode) && x.VisualObject == null))
                    {
                        return Array.Empty<ISimComponent>();
                    }
                }

                simComponents.AddRange(nodes.Where(x => x.VisualObject is ISimComponent { IsValid: true }).Select(x => x.VisualObject as ISimComponent));
            }

            return simComponents;
        }
        
        /// <summary>
        /// Lazily yields a valid sim component for nodes whose visual object is one, skips invalid
        /// ones, and yields the node's Node itself otherwise, which is null when the view has no
        /// Node.
        /// </summary>
        private static IEnumerable<object> GetAdaptedNodes(IList<TreeNodeEx> selectedNodes)
        {
            foreach (var node in selectedNodes.OfType<ICellDiagramNodeView>())
            {
                if (node.Node?.VisualObject is ISimComponent simComponent)
                {
                    if (simComponent.IsValid)
                    {
                        yield return simComponent;
                    }
                }
                else
                {
                    yield return node.Node;
                }
            }
        }
        

        /// <summary>
        /// Does nothing without an active window; otherwise refocuses its camera on the objects and
        /// asks for a new render.
        /// </summary>
        private void AdjectCameraFocus(IEnumerable<IVisualObject> selectedObject)
        {
            if (ActiveWindow == null)
            {
                return;
            }

            ActiveWindow.Camera.ChangeFocus(selectedObject);
            renderService.RequestRender();
        }

        /// <summary>
        /// Forgetting the last selection keeps the next layout from trying to reselect a node of
        /// the closed one.
        /// </summary>
        private void Application_OnLayoutClosing(object sender, LayoutClosingEventArgs e)
        {
            ClearRoot();
            lastSelectedNode = null;
        }

        /// <summary>
        /// Two-stage retirement: the previous back roots are disposed, the current roots become the
        /// back roots, and both live roots become Empty. A retired root thus survives one cycle,
        /// long enough for CreateRoot to read its expansion state.
        /// </summary>
        private void ClearRoot()
        {
            rootByCategoryBack?.Dispose();
            rootByHierarchyBack?.Dispose();

            rootByCategoryBack = rootByCategory;
            rootByHierarchyBack = rootByHierarchy;

            rootByCategory = CellDiagramNodeView.Empty;
            rootByHierarchy = CellDiagramNodeView.Empty;
        }

        /// <summary>
        /// Provider events are detached while the tree is built, so changes raised during
        /// construction do not re-enter OnStructureProviderChanged. A temporary root is built from
        /// all providers, rearranged by hierarchy or category, and given expansion state from
        /// sourceNode, which is null on the first build.
        /// </summary>
        private CellDiagramNodeView CreateRoot(CellDiagramNodeView sourceNode)
        {
            UnSubscribeToStructureChanged();

            CellDiagramNodeView tempRoot = new CellDiagramNodeView(null, structureProviders.ToList(), application, customization);

            CellDiagramNodeView root;
            if (ShowComponentsByHierarchy)
            {
                root = new ManipulateTreeStructure(null, application, customization).ChangedStructureByHierarchy(tempRoot);
                root.SetIsExpandedForAllNodes(sourceNode);
            }
            else
            {
                root = new ManipulateTreeStructure(null, application, customization).ChangedStructureByCategory(tempRoot);
                root.SetIsExpandedForAllNodes(sourceNode);
            }

            SubscribeToStructureChanged();

            return root;
        }

        /// <summary>
        /// Requires lastSelectedNode to be non-null. "Robot1/17" splits into two parts: the first
        /// node named Robot1 is found, then nodes under it with AutomationId 17. A value with no
        /// '/' or more than one is matched whole against AutomationId.
        /// </summary>
        private IList<CellDiagramNodeView> FindSelectedNode(CellDiagramNodeView diagramNodeView)
        {
            var parts = lastSelectedNode.Split(SplitCar);

            IList<CellDiagramNodeView> nodes;
            if (parts.Length == 2)
            {
                // If no node has the name in the first part, FirstOrDefault yields null and no
                // node is found.
                nodes = diagramNodeView
                    .FindNode(x => x != null && x.Name == parts.FirstOrDefault())
                    .FirstOrDefault()
                    ?.FindNode(x => x != null && x.AutomationId == parts.LastOrDefault())
                    .ToList() ?? new List<CellDiagramNodeView>();
            }
            else
            {
                nodes = diagramNodeView.FindNode(x => x != null && x.AutomationId == lastSelectedNode).ToList();
            }

            return nodes;
        }

        /// <summary>
        /// The layout handlers take turns: closing re-arms the load handler and detaches itself, so
        /// each layout causes one refresh on load and one on close.
        /// </summary>
        private void OnLayoutClosed(object sender, LayoutClosedEventArgs e)
        {
            OnStructureProviderChanged(sender, EventArgs.Empty);

            application.LayoutLoaded += OnLayoutLoaded;
            application.LayoutClosed -= OnLayoutClosed;
        }

        /// <summary>
        /// Detaching itself here means only one load is handled until the matching close.
        /// </summary>
        private void OnLayoutLoaded(object sender, LayoutLoadedEventArgs e)
        {
            OnStructureProviderChanged(sender, e);

            application.LayoutClosed += OnLayoutClosed;
            application.LayoutLoaded -= OnLayoutLoaded;
        }

        /// <summary>
        /// A refresh runs only if a deferred structure change came in after the last
        /// SimulationStateChanging; the flag is cleared either way.
        /// </summary>
        private void OnSimulationStateChanged(object sender, SimulationStateChangedEventArgs e)
        {
            if (refreshAfterSimulationStateChanged)
            {
                delayInvokeUiRefresh.CallActionDelayed();
            }

            refreshAfterSimulationStateChanged = false;
        }

        private void OnSimulationStateChanging(object sender, SimulationStateChangingEventArgs e)
        {
            refreshAfterSimulationStateChanged = false;
        }

        /// <summary>
        /// Runs on the UI dispatcher. It rebuilds the active tree, then looks up the stored
        /// selection in the first root item. If any match is enabled, the parents of the first
        /// match are expanded and all matches, disabled ones included, are selected.
        /// </summary>
        private void RefreshUi()
        {
            NotifyOfPropertyChange("Root");

            UpdateView();

            if (lastSelectedNode != null && view.TreeViewEx.ItemsSource != null)
            {
                var rootNodeView = view.TreeViewEx.ItemsSource.OfType<CellDiagramNodeView>().FirstOrDefault();

                var nodes = FindSelectedNode(rootNodeView);
                if (nodes.Any(x => x.IsEnabled))
                {
                    var firstElement = nodes.FirstOrDefault();
                    firstElement.SetParentIsExpandedForAllNodes(true);

                    view.TreeViewEx.SelectedNodes = new List<TreeNodeEx>(nodes);
                }
            }
        }

        /// <summary>
        /// Mirrors the selection manager into the tree: each selected sim component is matched to
        /// tree nodes by name, so equal names select several nodes. Their ancestors are expanded,
        /// and the nodes are applied through UpdateSelectedNodes so SelectedNodesChanged does not
        /// push them back.
        /// </summary>
        private void SelectionManagerOnSelectionChanged(object sender, EventArgs e)
        {
            if (!updateSelection)
            {
                return;
            }

            var selectedNodes = new List<TreeNodeEx>();
            selectionManager.GetSelection<ISimComponent>().ForEach(sel =>
            {
                Root.FindNode(x => x.Name == ((INamed)sel).Name).ForEach(node =>
                {
                    node.SetParentIsExpandedForAllNodes(true);
                    selectedNodes.Add(node);
                });
            });

            UpdateSelectedNodes(selectedNodes);
        }

        /// <summary>
        /// Uses the last node of the selection. Under a controller node it stores
        /// "ControllerName/AutomationId", otherwise the AutomationId, or "" if that is null. An
        /// empty selection, or a last item of another type, leaves the stored value unchanged.
        /// </summary>
        private void SetLastSelection(IEnumerable<TreeNodeEx> selectedNodes)
        {
            if (selectedNodes.LastOrDefault() is CellDiagramNodeView lastNode)
            {
                var parentNode = lastNode.FindParentControllerNode();
                lastSelectedNode = parentNode != null ? $"{parentNode.Name}{SplitCar}{lastNode?.AutomationId}" : lastNode?.AutomationId ?? "";
            }
        }

        /// <summary>
        /// The pane starts hidden and pinned at 320 wide; a NaN height lets WPF size it
        /// automatically.
        /// </summary>
        private void SetUiParameter()
        {
            DisplayName = Resource.Title;
            PaneOrientation = Orientation.Vertical;
            PaneLocation = DesiredPaneLocation.RightOrBottom;
            IsPinned = true;
            IsVisible = false;
            TabGroupId = "Vc_L_TabGroup";
            Width = 320;
            Height = double.NaN;
            ContextFilter = "Configure";
            DesiredPanePosition = 30;
            SplitPaneId = string.Empty;
            PanelId = "VcLandaliaCellDiagram";
        }

        /// <summary>
        /// Background priority lets pending input and rendering run before the rebuild.
        /// </summary>
        private void StartRefreshUi()
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(RefreshUi));
        }

        private void SubscribeToStructureChanged()
        {
            foreach (var provider in structureProviders)
            {
                provider.StructureChanged += OnStructureProviderChanged;
            }
        }

        private void UnSubscribeToStructureChanged()
        {
            foreach (var provider in structureProviders)
            {
                provider.StructureChanged -= OnStructureProviderChanged;
            }
        }

        private void UpdateSelectedNodes(IList<TreeNodeEx> selectedNodes)
        {
            try
            {
                updateSelection = false;
                view.TreeViewEx.SelectedNodes = selectedNodes;
            }
            finally
            {
                updateSelection = true;
            }
        }

        /// <summary>
        /// Rebuilds only the active arrangement from its retired root; the other one stays Empty
        /// after ClearRoot until it is switched to. Every node then raises IsExpandable, and
        /// bindings are told that Root and the tag list changed.
        /// </summary>
        private void UpdateView()
        {
            if (ShowComponentsByHierarchy)
            {
                rootByHierarchy = CreateRoot(rootByHierarchyBack);
            }
            else
            {
                rootByCategory = CreateRoot(rootByCategoryBack);
            }

            Root.GetAllChildNodesRecursive().ForEach(x => x.RaisePropertyChanged(nameof(CellDiagramNodeView.IsExpandable)));

            NotifyOfPropertyChange("Root");
            NotifyOfPropertyChange(nameof(AdditionalFilterTags));
        }

        /// <summary>
        /// Recomputed on every read from the tags of the current tree, with duplicates removed by
        /// ITag equality. Each item filters by its tag's Id, with
        /// CleanContextMenuForAdditionalFilter passed as a further callback.
        /// </summary>
        public IList<CheckableActionItem> AdditionalFilterTags
        {
            get
            {
                var resultList = GetNodeTagsForContextMenu().Distinct().Select(nodeTag => new CheckableActionItem(nodeTag.Id, nodeTag.DisplayText, string.Empty, () => { SetFilter(nodeTag.Id); }, CleanContextMenuForAdditionalFilter));
                UnionList<CheckableActionItem>.RefreshItems(additionalFilterTags, resultList);
                return additionalFilterTags;
            }
        }

        /// <summary>
        /// Clears the check mark on every extra tag item and raises IsChecked for each.
        /// </summary>
        private void CleanContextMenuForAdditionalFilter()
        {
            additionalFilterTags.ForEach(x =>
            {
                x.ResetIsChecked();
                NotifyOfPropertyChange(nameof(CheckableActionItem.IsChecked));
            });
        }

        /// <summary>
        /// Yields every tag of every node, repeats included; the predefined controller and safety
        /// tags are left out because FilterForControllers and FilterForSafety cover them.
        /// </summary>
        private IEnumerable<ITag> GetNodeTagsForContextMenu()
        {
            var allNodes = Root.GetAllChildNodesRecursive();
            foreach (var node in allNodes)
            {
                if (node.Content is INode cur)
                {
                    foreach (var tag in cur.Tags)
                    {
                        if (tag.Equals(Tag.PredefinedControllerTag) || tag.Equals(Tag.PredefinedSafetyTag))
                        {
                            continue;
                        }

                        yield return tag;
                    }
                }
            }
        }

        /// <summary>
        /// Setting true shows and expands the whole tree; setting false only changes the flag and
        /// leaves the tree as it is.
        /// </summary>
        public bool FilterForAll
        {
            get => filterForAll;
            set
            {
                filterForAll = value;
                if (filterForAll)
                {
                    SetFilterAll();
                }

                NotifyOfPropertyChange(nameof(FilterForAll));
            }
        }

        /// <summary>
        /// Setting true filters to nodes with the predefined controller tag.
        /// </summary>
        public bool FilterForControllers
        {
            get => filterForControllers;
            set
            {
                filterForControllers = value;
                if (filterForControllers)
                {
                    SetFilterControllers();
                }

                NotifyOfPropertyChange(nameof(FilterForControllers));
            }
        }

        /// <summary>
        /// Only stores and announces the flag; no filtering is applied.
        /// </summary>
        public bool FilterForOthers
        {
            get => filterForOthers;
            set
            {
                filterForOthers = value;
                NotifyOfPropertyChange(nameof(FilterForOthers));
            }
        }

        /// <summary>
        /// Setting true filters to nodes with the predefined safety tag.
        /// </summary>
        public bool FilterForSafety
        {
            get => filterForSafety;
            set
            {
                filterForSafety = value;
                if (filterForSafety)
                {
                    SetFilterSafety();
                }

                NotifyOfPropertyChange(nameof(FilterForSafety));
            }
        }

        /// <summary>
        /// The sender's Tag string picks the filter: 1 all, 2 safety, 3 controllers, 4 others, and
        /// any other number just resets. A missing or non-numeric Tag leaves everything unchanged.
        /// ResetFilter runs first so only one flag stays true, and case 4 is the only case that
        /// keeps the extra tag checks.
        /// </summary>
        public void ToggleFilter(object sender)
        {
            if (!(sender is FrameworkElement x))
            {
                return;
            }

            if (!int.TryParse(x.Tag as string ?? string.Empty, out var id))
            {
                return;
            }

            ResetFilter();

            switch (id)
            {
                case 1:
                    FilterForAll = true;
                    CleanContextMenuForAdditionalFilter();
                    break;

                case 2:
                    FilterForSafety = true;
                    CleanContextMenuForAdditionalFilter();
                    break;

                case 3:
                    FilterForControllers = true;
                    CleanContextMenuForAdditionalFilter();
                    break;

                case 4:
                    FilterForOthers = true;
                    break;

                default:
                    ResetFilter();
                    break;
            }
        }

        private void ResetFilter()
        {
            FilterForAll = false;
            FilterForSafety = false;
            FilterForControllers = false;
            FilterForOthers = false;
        }
        
        /// <summary>
        /// Walks up to the root, setting each ancestor's visibility and, when asked, expanding the
        /// ancestors that can expand.
        /// </summary>
        private static void SetVisibilityForParentNodes(TreeNodeEx treeNodeEx, bool visibility, bool expandParentNode)
        {
            if (treeNodeEx.Parent == null)
            {
                return;
            }

            treeNodeEx.Parent.IsVisible = visibility;
            if (expandParentNode && treeNodeEx.Parent.IsExpandable)
            {
                treeNodeEx.Parent.IsExpanded = true;
            }

            SetVisibilityForParentNodes(treeNodeEx.Parent, visibility, expandParentNode);
        }

        /// <summary>
        /// Clears the application selection and pauses selection sync. With dispatcher processing
        /// disabled until the using block ends, it hides every node, then shows and expands each
        /// node carrying the tag along with its ancestors.
        /// </summary>
        private void SetFilter(string tagToFilterFor)
        {
            selectionManager.Clear();
            updateSelection = false;
            using (Dispatcher.CurrentDispatcher.DisableProcessing())
            {
                var allNodes = Root.GetAllChildNodesRecursive().ToList();
                foreach (var currentNode in allNodes)
                {
                    currentNode.IsVisible = false;
                    if (currentNode.Content is INode {Tags: { } } node && node.ContainsTag(tagToFilterFor))
                    {
                        SetVisibilityForParentNodes(currentNode, true, true);
                        currentNode.IsVisible = true;
                        if (currentNode.IsExpandable)
                        {
                            currentNode.IsExpanded = true;
                        }
                    }
                }
            }

            updateSelection = true;
        }
        
        /// <summary>
        /// Shows every node and expands every expandable one, with no tag check.
        /// </summary>
        private void SetFilterAll()
        {
            var allNodes = Root.GetAllChildNodesRecursive();
            foreach (var currentNode in allNodes)
            {
                if (currentNode.IsExpandable)
                {
                    currentNode.IsExpanded = true;
                }

                currentNode.IsVisible = true;
            }
        }

        private void SetFilterControllers()
        {
            SetFilter(Tag.PredefinedControllerId);
        }

        private void SetFilterSafety()
        {
            SetFilter(Tag.PredefinedSafetyId);
        }
    }
}
