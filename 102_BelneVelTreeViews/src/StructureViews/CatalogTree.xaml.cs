/*
 * Shows objects from a structure provider as a searchable, filterable catalog tree, using a
 * Windows Forms Syncfusion TreeViewAdv hosted inside a WPF user control. UpdateView rebuilds the
 * top-level catalog items from the root node object, either the root itself or its children
 * depending on ShowRoot. It indexes every item and its descendants in loadedObjects, then calls
 * RefreshTree. RefreshTree applies or clears the search text and extended string filters on each
 * top-level item, re-adds the visible nodes, restores the previous selection or picks a first
 * item, and raises TreeRefreshStateChanged around the work. Node lookup for selection and
 * expansion goes through loadedObjects, so it only finds items loaded by the latest UpdateView.
 * Changing the provider, ShowRoot or RootObject rebuilds the tree, while filter changes only
 * refresh it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Syritia.ObjectStoreUI.StructureProvider;
using JetBrains.Annotations;
using BelneVel.TreeViews.Nodes;
using Syncfusion.Windows.Forms.Tools;
using Command = Syritia.Components.Command;
using TreeNodeAdv = Syncfusion.Windows.Forms.Tools.TreeNodeAdv;

namespace BelneVel.TreeViews.StructureViews
{
    /// <summary>
    /// Baum für Katalogansicht
    /// </summary>
    public partial class CatalogTree : System.Windows.Controls.UserControl, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Maps each loaded NodeObject to its CatalogItem, covering top-level items and all their
        /// descendants. UpdateView uses Add, so a NodeObject that appears twice in one load throws
        /// ArgumentException.
        /// </summary>
        protected readonly Dictionary<NodeObject, CatalogItem> loadedObjects;
        /// <summary>
        /// Top-level items. RefreshTree filters only these and adds the visible ones to tree.Nodes;
        /// their children travel with their nodes.
        /// </summary>
        protected readonly List<CatalogItem> rootCatalogItems;
        /// <summary>
        /// Cleared in ClearTree and Dispose, together with the provider's image lists.
        /// </summary>
        protected readonly Dictionary<string, System.Windows.Media.ImageSource> imagesByName;
        /// <summary>
        /// The provider's node object for RootObject. While it is null, UpdateView leaves the tree
        /// empty; it is cast to NodeObject when the root item is built.
        /// </summary>
        protected object rootNodeObject;
        /// <summary>
        /// Reset with null on mouse leave, focus loss and at the start of every refresh, so no
        /// tooltip outlives its node.
        /// </summary>
        private readonly TreeTooltipHelper tooltipHelper;
        private IStructureProvider structureProvider;
        /// <summary>
        /// Defaults to true. It decides whether the root itself or only its direct children become
        /// top-level items.
        /// </summary>
        protected bool showRoot;
        private IFilterProvider filterProvider;
        /// <summary>
        /// Only has an effect together with an available non-default filter provider; see
        /// FiltersWithEnabledOptions.
        /// </summary>
        private bool isExtendedFilterActive;

        /// <inheritdoc />
        public event EventHandler<TreeRefreshStateChangedEventArgs> TreeRefreshStateChanged;

        /// <inheritdoc />
        public event EventHandler<ItemDoubleClickedEventArgs> TreeItemDoubleClicked;

        public CatalogTree()
        {
            // Must run first, because the next lines use searchBox and itemTooltip, which it
            // creates.
            InitializeComponent();
            showRoot = true;
            loadedObjects = new Dictionary<NodeObject, CatalogItem>();
            rootCatalogItems = new List<CatalogItem>(10);
            imagesByName = new Dictionary<string, System.Windows.Media.ImageSource>();
            searchBox.LabelText = BelneVel.TreeViews.Resources.Search;
            tooltipHelper = new TreeTooltipHelper(itemTooltip);
        }

        /// <inheritdoc />
        public event EventHandler<StructureViewEventArgs> SelectedObjectChanged;
        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <inheritdoc />
        public bool SupportEnabling => false;

        /// <inheritdoc />
        public bool SupportTriState => false;

        /// <inheritdoc />
        public IStructureProvider StructureProvider
        {
            get => structureProvider;
            // Assigning the same instance is a no-op. A new provider rebuilds the tree using the
            // existing rootNodeObject, which is not re-mapped through the new provider.
            set
            {
                if (structureProvider == value)
                {
                    return;
                }

                structureProvider = value;
                UpdateView();
            }
        }

        public IFilterProvider FilterProvider
        {
            get => filterProvider;
            set
            {
                if (filterProvider == value)
                {
                    return;
                }

                filterProvider = value;
                // ExtendedFilters becomes null when the provider is null. The notifications below
                // refresh the bindings, and RefreshTree re-filters the items without rebuilding
                // them.
                ExtendedFilters = filterProvider?.Filters;

                OnPropertyChanged(nameof(IsExtendedFilterAvailable));
                OnPropertyChanged(nameof(ShowExtendedFilterOptions));
                OnPropertyChanged(nameof(ExtendedFilters));
                RefreshTree();
            }
        }

        /// <summary>
        /// GetType compares the exact type, so a subclass of DefaultFilterProvider still counts as
        /// available; a null provider or a plain DefaultFilterProvider does not.
        /// </summary>
        public bool IsExtendedFilterAvailable =>
            filterProvider != null && filterProvider.GetType() != typeof(DefaultFilterProvider);

        public bool IsExtendedFilterActive
        {
            get => isExtendedFilterActive;
            // The setter only updates bindings; it does not re-filter the tree itself.
            set
            {
                if (value == isExtendedFilterActive)
                {
                    return;
                }

                isExtendedFilterActive = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(ShowExtendedFilterOptions));
            }
        }

        public bool ShowExtendedFilterOptions => IsExtendedFilterAvailable && IsExtendedFilterActive;

        /// <summary>
        /// Builds a new list on each read. It is empty unless filters exist, are available and are
        /// active; otherwise it keeps the filters with at least one enabled option. Example: filter
        /// A with no enabled options and filter B with one gives [B].
        /// </summary>
        public List<StringFilter> FiltersWithEnabledOptions =>
            ExtendedFilters is null || !IsExtendedFilterAvailable || !IsExtendedFilterActive
                ? new List<StringFilter>()
                : ExtendedFilters.Where(u => u.Options.Any(o => o.IsEnabled)).ToList();

        public List<StringFilter> ExtendedFilters { get; private set; }

        public bool ShowRoot
        {
            get => showRoot;

            set
            {
                if (showRoot == value)
                {
                    return;
                }

                // Toggling this changes which items are top-level, so it needs a full rebuild
                // rather than a refresh.
                showRoot = value;
                UpdateView();
            }
        }

        /// <inheritdoc />
        public object RootObject
        {
            // Maps the stored node object back to the original object through the provider; null
            // if either is missing.
            get => structureProvider == null || rootNodeObject == null ? null : structureProvider.GetObject(rootNodeObject);
            set
            {
                // Object == compares references, so setting an equal but distinct instance still
                // rebuilds the tree.
                if (RootObject == value)
                {
                    return;
                }

                // ClearTree sets rootNodeObject to null, so a null value, or a missing provider,
                // leaves the tree without a root.
                ClearTree();
                if (value != null && structureProvider != null)
                {
                    rootNodeObject = structureProvider.GetNodeObject(value);
                }

                if (structureProvider == null)
                    return;

                // The provider is told about the new root before UpdateView asks it for children.
                structureProvider.OnRootChanged();

                UpdateView();
            }
        }

        /// <inheritdoc />
        public virtual object SelectedObject
        {
            // Returns the first selected item's original object, or null when nothing is selected.
            get => SelectedCatalogItems.FirstOrDefault()?.OriginalObject;
            // The setter takes a NodeObject or an original object, which is mapped through the
            // provider; a value that is not loaded leaves nothing selected.
            set
            {
                ((IList)tree.SelectedNodes).Clear();
                var nodeObject = value as NodeObject;
                if (nodeObject == null && value != null && structureProvider != null && structureProvider.TryGetNodeObject(value, out var mapped))
                {
                    nodeObject = mapped as NodeObject;
                }

                // GetNode only finds items indexed by the last UpdateView.
                var node = GetNode(nodeObject);
                if (node == null)
                {
                    return;
                }

                if (!node.IsVisible)
                {
                    tree.EnsureVisibleV(node, false);
                }

                ((IList)tree.SelectedNodes).Add(node);
            }
        }

        /// <inheritdoc />
        public IEnumerable SelectedObjects
        {
            // Reads the tree's selection lazily, at the moment of enumeration.
            get { foreach (var item in SelectedCatalogItems) { yield return item.OriginalObject; } }
        }

        /// <inheritdoc />
        public StructureViewSelectionMode SelectionMode
        {
            get
            {
                // Any Syncfusion selection mode other than these three throws.
                switch (tree.SelectionMode)
                {
                    case TreeSelectionMode.Single:
                        return StructureViewSelectionMode.One;
                    case TreeSelectionMode.MultiSelectSameLevel:
                        return StructureViewSelectionMode.MultiSameParent;
                    case TreeSelectionMode.MultiSelectAll:
                        return StructureViewSelectionMode.MultiAny;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            set
            {
                switch (value)
                {
                    case StructureViewSelectionMode.One:
                        tree.SelectionMode = TreeSelectionMode.Single;
                        break;
                    case StructureViewSelectionMode.MultiSameParent:
                        tree.SelectionMode = TreeSelectionMode.MultiSelectSameLevel;
                        break;
                    case StructureViewSelectionMode.MultiAny:
                        tree.SelectionMode = TreeSelectionMode.MultiSelectAll;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(value));
                }
            }
        }

        /// <summary>
        /// Gets the catalog items that are currently selected in the tree.
        /// </summary>
        internal IEnumerable<CatalogItem> SelectedCatalogItems
        {
            // Assumes every selected node's Tag is a CatalogItem; any other Tag throws
            // InvalidCastException during enumeration.
            get { foreach (var node in (IList)tree.SelectedNodes) { yield return (CatalogItem)((TreeNodeAdv)node).Tag; } }
        }

        /// <inheritdoc />
        public void EnsureVisible(object parent, object child)
        {
            throw new NotSupportedException();
        }

        /// <inheritdoc />
        public void UpdateView()
        {
            ((IList)tree.Nodes).Clear();
            // All three are cleared before rebuilding; without this, a repeated call would hit
            // duplicate keys in loadedObjects.Add.
            loadedObjects.Clear();
            rootCatalogItems.Clear();

            if (rootNodeObject == null || structureProvider == null)
            {
                return;
            }

            tree.StateImageList = structureProvider.ImageList;

            var sw = Stopwatch.StartNew();

            if (showRoot)
            {
                // GetCatalogItem lets a subclass replace an item or drop it by returning null.
                // This hook applies to top-level items only.
                var rootItem = GetCatalogItem(new CatalogItem(this, null, (NodeObject)rootNodeObject, structureProvider));
                if (rootItem != null)
                {
                    rootCatalogItems.Add(rootItem);
                }
            }
            else
            {
                // del root we want to draw all childs
                foreach (var childNodeObject in structureProvider.GetChildren(rootNodeObject))
                {
                    var childItem = new CatalogItem(this, null, childNodeObject, structureProvider);
                    var loadedItem = GetCatalogItem(childItem);
                    if (loadedItem != null)
                    {
                        rootCatalogItems.Add(loadedItem);
                    }
                }
            }

            // GetInstanceAndChilds supplies each top-level item and its descendants, so nested
            // nodes can be found by GetNode and SelectItem.
            foreach (var rootItem in rootCatalogItems)
            {
                foreach (var item in rootItem.GetInstanceAndChilds())
                {
                    loadedObjects.Add(item.NodeObject, item);
                }
            }

            sw.Stop();
            // Nodes reach tree.Nodes only here, after RefreshTree applies the current filters.
            RefreshTree();
        }

        /// <inheritdoc />
        public object GetObjectAtMousePosition()
        {
            // Returns the TreeNodeAdv under the cursor, or null, rather than an original object;
            // OnTreeMouseHover relies on this.
            return tree.GetNodeAtPoint(
                tree.PointToClient(System.Windows.Forms.Control.MousePosition)
                    /* Mouse position is in Windows.Forms coords */, false, true);
        }

        /// <inheritdoc />
        public bool IsObjectVisible(object obj)
        {
            throw new NotSupportedException();
        }

        /// <inheritdoc />
        public void BeginUpdate()
        {
            // ClearTree and RefreshTree pair this with EndUpdate in try/finally.
            tree.BeginUpdate();
        }

        /// <inheritdoc />
        public void EndUpdate()
        {
            tree.EndUpdate();
        }

        /// <inheritdoc />
        public void BeginLabelEdit()
        {
            throw new NotSupportedException();
        }

        /// <inheritdoc />
        public void Expand(object obj)
        {
            // Non-NodeObject arguments and objects that are not loaded are silently ignored.
            GetNode(obj as NodeObject)?.Expand();
        }

        /// <inheritdoc />
        public void ExpandAll(object obj)
        {
            // A null argument expands the whole tree.
            if (obj == null)
            {
                tree.ExpandAll();
                return;
            }

            var node = GetNode(obj as NodeObject);
            if (node != null)
            {
                ExpandNodes(node);
            }
        }

        /// <summary>
        /// Releases the hosted tree, detaches its event handlers and clears the loaded items.
        /// </summary>
        public void Dispose()
        {
            // The host's child is detached before the host is disposed; the handlers are then
            // unsubscribed and the cached state released, with the tooltip helper disposed last.
            formsHost.Child = null;
            formsHost.Dispose();
            tree.ItemDrag -= OnTreeItemDrag;
            tree.AfterSelect -= OnTreeSelectionChanged;
            tree.MouseHover -= OnTreeMouseHover;
            tree.MouseLeave -= OnTreeMouseLeave;
            tree.LostFocus -= OnTreeListFocus;
            tree.KeyPress -= OnTreeKeyPress;
            tree.DoubleClick -= OnDoubleClick;
            searchBox.Search -= OnSearchBoxSearch;

            rootCatalogItems.Clear();
            rootNodeObject = null;
            loadedObjects.Clear();
            imagesByName.Clear();
            tooltipHelper.Dispose();
        }

        /// <summary>
        /// The base implementation keeps every item unchanged.
        /// </summary>
        protected virtual CatalogItem GetCatalogItem(CatalogItem catalogItem)
        {
            return catalogItem;
        }

        /// <summary>
        /// Löst das Ereignis SelectedObjectChanged aus
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnSelectedObjectChanged(StructureViewEventArgs e)
        {
            SelectedObjectChanged?.Invoke(this, e);
        }

        /// <summary>
        /// EndUpdate in the finally block runs even if clearing throws. The provider's image lists
        /// are emptied as well, and since rootNodeObject becomes null, a following UpdateView shows
        /// nothing until a new root is set.
        /// </summary>
        protected virtual void ClearTree()
        {
            try
            {
                BeginUpdate();
                imagesByName.Clear();
                loadedObjects.Clear();
                rootCatalogItems.Clear();
                if (structureProvider != null)
                {
                    structureProvider.ImageList.Images.Clear();
                    structureProvider.OverlayImageList.Images.Clear();
                }
                rootNodeObject = null;
                ((IList)tree.Nodes).Clear();
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>
        /// The TreeItemDoubleClicked event is raised first, then the node's own double-click
        /// handling runs if it is a LandaliaTreeBaseNode.
        /// </summary>
        protected virtual void OnDoubleClick(object sender, EventArgs e)
        {
            RaiseTreeItemDoubleClicked();
            var selectedItem = SelectedCatalogItems.FirstOrDefault();
            (selectedItem?.NodeObject as LandaliaTreeBaseNode)?.OnDoubleClicked();
        }

        /// <summary>
        /// Arguments are only built when a subscriber exists; SelectedObject is the first selected
        /// original object.
        /// </summary>
        protected void RaiseTreeItemDoubleClicked()
        {
            var handler = TreeItemDoubleClicked;
            if (handler != null)
            {
                var eventArgs = new ItemDoubleClickedEventArgs { SelectedObject = SelectedObject };
                handler(this, eventArgs);
            }
        }

        /// <summary>
        /// The context menu is created on the first click of any button. Its Collapse handler
        /// empties it, so each right-click builds a fresh set of items.
        /// </summary>
        protected virtual void OnMouseClick(object sender, System.Windows.Forms.MouseEventArgs mouseEventArgs)
        {
            var treeView = sender as TreeViewAdv;
            if (treeView == null)
            {
                return;
            }

            if (treeView.ContextMenu == null)
            {
                treeView.ContextMenu = new System.Windows.Forms.ContextMenu();
                treeView.ContextMenu.Collapse += (o, e) =>
                {
                    treeView.ContextMenu.MenuItems.Clear();
                };
            }

            if (mouseEventArgs.Button != System.Windows.Forms.MouseButtons.Right) return;

            // The commands come from the first selected item, not necessarily the node under the
            // cursor.
            var treeItem = SelectedCatalogItems.FirstOrDefault()?.NodeObject as LandaliaTreeBaseNode;
            if (treeItem == null)
            {
                return;
            }

            var commands = treeItem.GetContextMenuCommands();

            // return if no commands
            if (commands.Length == 0) { return; }

            // Every selected item is passed to the commands; items whose NodeObject is not a
            // LandaliaTreeBaseNode appear as null entries.
            var selectedTreeItems = SelectedCatalogItems.Select(x => x.NodeObject as LandaliaTreeBaseNode).ToList();
            foreach (Command command in commands)
            {
                // The label is looked up by the command's OriginalName. The item is enabled only
                // when the command's state for the first selected item is exactly Enabled.
                var item = new System.Windows.Forms.MenuItem
                {
                    Text = treeItem.ResourceService.GetString(command.OriginalName),
                    Enabled = command.GetCommandState(treeItem) == Syritia.Components.CommandStates.Enabled
                };
                // The lambda captures the selection list taken when the menu was opened.
                item.Click += (o, e) => command.Execute(selectedTreeItems);
                treeView.ContextMenu.MenuItems.Add(item);
            }

            treeView.ContextMenu.Show(treeView, mouseEventArgs.Location);
        }

        protected TreeNodeAdv GetNode(NodeObject nodeObject)
        {
            if (nodeObject == null)
            {
                return null;
            }

            // Returns null for items that are not in loadedObjects.
            return loadedObjects.TryGetValue(nodeObject, out var catalogItem)
                ? catalogItem.Node
                : null;
        }

        /// <summary>
        /// Expands the descendants first, then the node itself, covering the whole subtree.
        /// </summary>
        private static void ExpandNodes(TreeNodeAdv node)
        {
            foreach (var child in (IList)node.Nodes)
            {
                ExpandNodes((TreeNodeAdv)child);
            }

            node.Expand();
        }

        private void OnSearchBoxSearch(object sender, RoutedEventArgs e)
        {
            // Filtering runs first, so the exact-match search only walks nodes that survived the
            // filter.
            RefreshTree();
            SelectExactMatch();
        }

        private void SelectExactMatch()
        {
            SelectItem((realObjectNode, catalogItem) => { return IsExactMatchWithTextSearchBox(catalogItem); });
        }

        /// <summary>
        /// Ignores spaces and case, ordinally: "Steel Beam" and "steelbeam" match, while "Steel
        /// Beams" does not.
        /// </summary>
        private bool IsExactMatchWithTextSearchBox(CatalogItem catalogItem)
        {
            string convertedText = catalogItem.Text.Replace(" ", string.Empty);
            string convertedSearchText = searchBox.SearchText.Replace(" ", string.Empty);
            return string.Equals(convertedText, convertedSearchText, StringComparison.OrdinalIgnoreCase);
        }

        private void OnTreeItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
        {
            // The tree reports either an array of nodes or a single node; both are normalized to
            // an array, and anything else ends the drag.
            var treeNodes = e.Item as TreeNodeAdv[];
            if (treeNodes == null)
            {
                var singleNode = e.Item as TreeNodeAdv;
                if (singleNode == null)
                {
                    return;
                }

                treeNodes = new[] { singleNode };
            }

            var nodeObjects = new List<object>(treeNodes.Length);
            foreach (var treeNode in treeNodes)
            {
                var item = (CatalogItem)treeNode.Tag;
                // The provider receives NodeObjects, not original objects.
                nodeObjects.Add(item.NodeObject);
            }

            var dragData = structureProvider.GetDragData(nodeObjects.ToArray());
            // A null result from the provider means no drag starts.
            if (dragData != null)
            {
                tree.DoDragDrop(dragData, System.Windows.Forms.DragDropEffects.Copy | System.Windows.Forms.DragDropEffects.Move | System.Windows.Forms.DragDropEffects.Link | System.Windows.Forms.DragDropEffects.Scroll);
            }
        }

        private void OnTreeSelectionChanged(object sender, EventArgs e)
        {
            // The second argument is true only when something is selected.
            OnSelectedObjectChanged(new StructureViewEventArgs(SelectedObject, SelectedObject != null, false));
        }

        private void OnTreeMouseHover(object sender, EventArgs e)
        {
            tooltipHelper.Update(GetObjectAtMousePosition() as TreeNodeAdv);
        }

        private void OnTreeMouseLeave(object sender, EventArgs e)
        {
            tooltipHelper.Update(null);
        }

        private void OnTreeListFocus(object sender, EventArgs e)
        {
            tooltipHelper.Update(null);
        }

        /// <summary>
        /// Any typed character replaces the search text with that single character and moves focus
        /// to the search box. The caret goes to the end so typing continues the search; the tree
        /// never handles the key itself.
        /// </summary>
        private void OnTreeKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            e.Handled = true;
            searchBox.SearchText = e.KeyChar.ToString(global::System.Globalization.CultureInfo.CurrentCulture);
            searchBox.Focus();
            searchBox.Select(searchBox.Text.Length, 0);
        }


        private void RefreshTree()
        {
            // The false notification sits in the finally block, so listeners see the refresh end
            // even when it throws.
            OnTreeRefreshStateChanged(true);

            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                // Captured before the nodes are cleared, so the selection can be restored
                // afterwards.
                List<CatalogItem> selectedItems = SelectedCatalogItems.ToList();

                tooltipHelper.Update(null);
                BeginUpdate();
                // Spaces are stripped, as in IsExactMatchWithTextSearchBox. A search text made
                // only of spaces therefore counts as no filter.
                var searchText = searchBox.SearchText.Replace(" ", string.Empty);
                bool hasFilter = !string.IsNullOrEmpty(searchText) || FiltersWithEnabledOptions.Any();

                tree.Nodes.Clear();
                foreach (var catalogItem in rootCatalogItems)
                {
                    // Each top-level item either drops its filter state or evaluates the provider,
                    // the enabled filters and the text; IsVisible then decides whether its node is
                    // re-added.
                    if (!hasFilter)
                    {
                        catalogItem.ClearFilter();
                    }
                    else
                    {
                        catalogItem.SetFilter(FilterProvider, FiltersWithEnabledOptions, searchText);
                    }

                    if (catalogItem.IsVisible)
                    {
                        tree.Nodes.Add(catalogItem.Node);
                    }
                }

                if (hasFilter)
                {
                    // Filtered results are fully expanded so the matches deep in the tree are
                    // shown.
                    tree.ExpandAll();
                }

                int selectedCount = RestoreSelectedItems(selectedItems);
               
                // Also reached when nothing was selected before the refresh.
                if (selectedCount == 0)
                {
                    // if selected count is zero then filter removed selected element from dataview
                    // select first available item in dataview
                    SelectFirstTreeItem();
                }
            }
            finally
            {
                EndUpdate();
                sw.Stop();
                OnTreeRefreshStateChanged(false);
            }
        }

        /// <summary>
        /// Selects items that in the set of given items that are still visible.
        /// </summary>
        /// <param name="selectedItems"></param>
        /// <returns></returns>
        private int RestoreSelectedItems(IEnumerable<CatalogItem> selectedItems)
        {
            // For each restored item, SelectedObjectChanged is raised with the first selected
            // object. Example: two restored items raise two events, both carrying the first item's
            // object.
            int selectedCount = 0;

            foreach (var item in selectedItems)
            {
                if (!item.IsVisible)
                {
                    continue;
                }

                ((IList)tree.SelectedNodes).Add(item.Node);
                OnSelectedObjectChanged(new StructureViewEventArgs(SelectedObject, SelectedObject != null, false));
                selectedCount++;
            }

            return selectedCount;
        }

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Bindings re-read the filter lists before the tree is re-filtered.
        /// </summary>
        private void OnStringFilterClicked(object sender, RoutedEventArgs e)
        {
            OnPropertyChanged(nameof(FiltersWithEnabledOptions));
            OnPropertyChanged(nameof(ExtendedFilters));
            RefreshTree();
        }

        /// <summary>
        /// Bindings are refreshed before the tree is re-filtered.
        /// </summary>
        private void OnExtendedFilterActiveChecked(object sender, RoutedEventArgs e)
        {
            OnPropertyChanged(nameof(FiltersWithEnabledOptions));
            OnPropertyChanged(nameof(IsExtendedFilterAvailable));
            OnPropertyChanged(nameof(ShowExtendedFilterOptions));
            RefreshTree();
        }

        public void SelectFirstTreeItem()
        {
            // Accepts any candidate, so the first non-folder loaded node in depth-first order is
            // chosen.
            Func<NodeObject, CatalogItem, bool> action = (node, catalogItem) => { return true; };
            SelectItem(action);
        }

        private void SelectItem(Func<NodeObject, CatalogItem, bool> compare)
        {
            // With an empty tree, the selection is cleared and the event is raised with a null
            // object.
            if (tree.Nodes.Count < 1)
            {
                SelectedObject = null;
                OnSelectedObjectChanged(new StructureViewEventArgs(SelectedObject, true, false));
                return;
            }

            // Only the subtree of the first top-level node is searched; other top-level nodes are
            // never considered.
            var node = tree.Nodes[0];
            // Visits collapsed branches too, because GetSubNodes walks child collections and not
            // the expansion state. The list is materialized before the loop, so the expanding
            // inside it does not change which nodes are visited.
            foreach (var treeNode in GetSubNodes(node).ToList())
            {
                // Scans loadedObjects for each node. A node not found yields a default pair with a
                // null Key.
                var pair = loadedObjects.FirstOrDefault(x => x.Value.Node == treeNode);
                // Unknown nodes and folders are expanded and skipped, so folders are never
                // selected.
                if (pair.Key == null || pair.Value.IsFolder)
                {
                    // not found or an abstract node: expand
                    treeNode.Expand();
                    continue;
                }

                if (compare.Invoke(pair.Key, pair.Value))
                {
                    // Assigning the setter does not raise the event here, so it is raised
                    // explicitly. The loop stops at the first match.
                    SelectedObject = pair.Key;
                    OnSelectedObjectChanged(new StructureViewEventArgs(SelectedObject, true, false));
                    break;
                }
            }
        }

        /// <summary>
        /// Depth-first, pre-order: a node A with children B (child C) and D yields A, B, C, D.
        /// </summary>
        private IEnumerable<TreeNodeAdv> GetSubNodes(TreeNodeAdv node)
        {
            yield return node;

            foreach (var child in (IList)node.Nodes)
            {
                var childNodes = GetSubNodes(child as TreeNodeAdv);

                foreach (var childNode in childNodes)
                {
                    yield return childNode;
                }
            }
        }

        /// <summary>
        /// Raised by RefreshTree with true before and false after its work.
        /// </summary>
        protected virtual void OnTreeRefreshStateChanged(bool isRefreshing)
        {
            var handler = TreeRefreshStateChanged;
            handler?.Invoke(this, new TreeRefreshStateChangedEventArgs { IsRefreshing = isRefreshing });
        }

        public void FocusSearchBox()
        {
            searchBox.Focus();
        }
    }
}
