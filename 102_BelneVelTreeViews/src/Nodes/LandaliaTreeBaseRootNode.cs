/*
 * The abstract root node of a tree view, bound to a project and shown through the project's first
 * cell. The cell may not exist yet. AnnounceCell then listens for items added to the project and
 * binds the cell once it appears, rebuilding the children, subscribing to the cell's property
 * changes and expanding the root. On assignment to a tag, the root tree node is given a
 * placeholder child so it can be expanded at once. A one-shot collection handler removes that
 * placeholder when the first real child is added. Roots cannot be cut or deleted, and their name
 * is read from and written to the cell.
 */
using Syritia.Components;

namespace BelneVel.TreeViews.Nodes
{
    using System;
    using System.ComponentModel;
    using System.Globalization;

    using Syritia.ObjectStore;
    using Syritia.ObjectStore.Model;
    using Syritia.ObjectStoreUI.StructureProvider;

    using BelneVel.Atoms;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.TreeViews.EditCommands;

    using Syncfusion.Windows.Forms.Tools;

    /// <summary>
    /// Defines the <see cref="LandaliaTreeBaseRootNode" />
    /// </summary>
    internal abstract class LandaliaTreeBaseRootNode : LandaliaTreeBaseNode
    {
        /// <summary>
        /// Defines the project
        /// </summary>
        private IProject project;

        /// <summary>
        /// The UpdateInnerList
        /// </summary>
        protected override abstract void UpdateInnerList();

        /// <summary>
        /// Initializes a new instance of the <see cref="LandaliaTreeBaseRootNode"/> class.
        /// </summary>
        /// <param name="structureProvider">The structureProvider<see cref="IStructureProvider"/></param>
        /// <param name="project">The project<see cref="IProject"/></param>
        protected LandaliaTreeBaseRootNode(IStructureProvider structureProvider, IProject project)
            : base(structureProvider)
        {
            // May be null for catalog roots, which use the second constructor.
            this.project = project;
        }

        /// <summary>Root of a catalog view, which belongs to no project.</summary>
        protected LandaliaTreeBaseRootNode(IStructureProvider structureProvider)
            : this(structureProvider, null)
        {
        }

        /// <summary>
        /// Gets the AllowRename.
        /// </summary>
        public override bool AllowRename => true;

        /// <summary>
        /// Gets or sets the DisplayName.
        /// </summary>
        public override string DisplayName
        {
            // Object is the cell, so the caption comes from the cell's localized default name. The
            // setter writes to the cell, which is null until AnnounceCell binds one.
            get { return DefaultNameAttribute.GetValue(this.Object, CultureInfo.CurrentUICulture); }
            set { this.Cell.DisplayName = value; }
        }

        /// <summary>
        /// Gets the EditableDisplayName.
        /// </summary>
        public override string EditableDisplayName
        {
            get
            {
                // Edits use the cell's name in the current UI culture.
                return DefaultNameAttribute.GetValue(this.Cell, CultureInfo.CurrentUICulture);
            }
        }

        /// <summary>
        /// Gets a value indicating whether Enabled.
        /// </summary>
        public override bool Enabled
        {
            // Only reads the base value; no separate rule applies to roots.
            get { return base.Enabled; }
        }

        /// <summary>
        /// Gets the Object.
        /// </summary>
        public override object Object
        {
            // The root stands for the cell; because of that, CanCopy in the base node is false for
            // it.
            get { return this.Cell; }
        }

        /// <summary>
        /// Gets the Parent.
        /// </summary>
        public override object Parent
        {
            // A root has no parent object.
            get { return null; }
        }

        /// <summary>
        /// Gets the Cell.
        /// </summary>
        internal ICell Cell { get; private set; }

        /// <summary>
        /// The CanCut
        /// </summary>
        /// <returns>The <see cref="bool"/></returns>
        public override bool CanCut()
        {
            // A root can never be cut.
            return false;
        }

        /// <summary>
        /// The CanDelete
        /// </summary>
        /// <returns>The <see cref="bool"/></returns>
        public override bool CanDelete()
        {
            // A root can never be deleted, whatever AllowDelete says.
            return false;
        }

        /// <summary>
        /// The Cut
        /// </summary>
        public override void Cut()
        {
        }

        /// <summary>
        /// The Delete
        /// </summary>
        public override void Delete()
        {
        }

        /// <summary>
        /// The AnnounceCell
        /// </summary>
        internal void AnnounceCell()
        {
            // Looks for the project's first cell child.
            this.Cell = this.GetCell(this.project);
            if (this.Cell == null)
            {
                // With no cell yet, the node waits for items to be added to the project and
                // retries in OnProjectListChanged.
                this.project.ListChanged += this.OnProjectListChanged;
                return;
            }

            // With a cell found, binding happens immediately through the protected overload.
            this.AnnounceCell(this.Cell);
        }

        /// <summary>
        /// The Clean
        /// </summary>
        internal override void Clean()
        {
            // Project and cell are dropped before the base clears the children and the domain
            // object.
            this.project = null;
            this.Cell = null;
            base.Clean();
        }

        /// <summary>
        /// The AnnounceCell
        /// </summary>
        /// <param name="theCell">The theCell<see cref="ICell"/></param>
        protected virtual void AnnounceCell(ICell theCell)
        {
            // A null cell leaves everything unchanged, so the ListChanged subscription, if any,
            // stays active.
            if (theCell == null)
            {
                return;
            }

            // Stops waiting for the project; removing a handler that was never added has no
            // effect.
            this.project.ListChanged -= this.OnProjectListChanged;
            this.Cell = theCell;
            // Children are rebuilt now that the cell they derive from is known.
            this.RefreshNode(false);
            // Removed again in OnUnassignedFromTag.
            this.Cell.PropertyChanged += this.OnCellPropertyChanged;
            // The view is refreshed, then the root is expanded so the new children are visible.
            Provider.Control?.UpdateView();
            this.Expand();
        }

        /// <summary>
        /// The GetCell
        /// </summary>
        /// <param name="theProject">The theProject<see cref="IProject"/></param>
        /// <returns>The <see cref="ICell"/></returns>
        protected ICell GetCell(IProject theProject)
        {
            // Returns null when there is no project, for example for a catalog root.
            return theProject != null ? this.project.GetFirstChild<ICell>() : null;
        }

        /// <summary>
        /// The OnAssignedToTag
        /// </summary>
        protected override void OnAssignedToTag()
        {
            // Expansion is requested on assignment with the collection observer enabled. The base
            // assignment logic, which refreshes and subscribes to a domain object, is not run
            // here.
            this.ExpandRootNode(true);
        }

        /// <summary>
        /// The OnUnassignedFromTag
        /// </summary>
        protected override void OnUnassignedFromTag()
        {
            // Undoes the subscription made in AnnounceCell; nothing to remove if no cell was ever
            // bound.
            if (this.Cell != null)
            {
                this.Cell.PropertyChanged -= this.OnCellPropertyChanged;
            }
        }

        /// <summary>
        /// The OnNodesCollectionChanged
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="CollectionChangeEventArgs"/></param>
        private static void OnNodesCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            try
            {
                // Only tree node additions and removals matter; other elements are ignored.
                var treeNode = e.Element as TreeNodeAdv;
                if (treeNode == null)
                {
                    return;
                }

                // The handler is attached to the root node's collection, so the changed node's
                // parent is that root node.
                treeNode = treeNode.Parent;
                if (treeNode == null)
                {
                    return;
                }

                // Detached on the first relevant event, so it acts once even if that event is not
                // an addition.
                treeNode.Nodes.CollectionChanged -= OnNodesCollectionChanged;
                // Removes the placeholder at index 0 once a real child is present. For example,
                // dummy plus first child gives Count 2, and RemoveAt(0) leaves only the child.
                if (e.Action == CollectionChangeAction.Add && treeNode.Nodes.Count > 1)
                {
                    treeNode.Nodes.RemoveAt(0);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed so tree updates are not interrupted.
                DebugLogger.WriteError(ex);
            }
        }

        /// <summary>
        /// The ExpandRootNode
        /// </summary>
        /// <param name="observeCollection">The observeCollection<see cref="bool"/></param>
        private void ExpandRootNode(bool observeCollection)
        {
            try
            {
                // Returns quietly if the tree view, its root or the root's nodes are not available
                // yet.
                if (this.ParentTreeViewAdv == null || this.ParentTreeViewAdv.Root == null || this.ParentTreeViewAdv.Root.Nodes == null)
                {
                    return;
                }

                TreeNodeAdvCollection parentRootNodes = this.ParentTreeViewAdv.Root.Nodes;
                if (parentRootNodes.Count == 0)
                {
                    return;
                }

                // The first top-level tree node is taken as this view's root node.
                TreeNodeAdv landaliaRootNode = parentRootNodes[0];
                if (landaliaRootNode.Nodes.Count == 0)
                {
                    // An empty placeholder child lets the root node expand before its real
                    // children exist; OnNodesCollectionChanged removes it later.
                    var dummy = new TreeNodeAdv();
                    landaliaRootNode.Nodes.Add(dummy);
                }

                landaliaRootNode.Expand();
                if (observeCollection)
                {
                    // The handler is static and removes itself on its first call, so each observed
                    // collection triggers it once.
                    landaliaRootNode.Nodes.CollectionChanged += OnNodesCollectionChanged;
                }
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
            }
        }

        /// <summary>
        /// The OnCellPropertyChanged
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="PropertyChangedEventArgs"/></param>
        private void OnCellPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Cell property changes are re-raised with the root node as sender, so the caption
            // refreshes.
            this.OnPropertyChanged(this, e);
        }

        /// <summary>
        /// The OnProjectListChanged
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="ListChangedEventArgs"/></param>
        private void OnProjectListChanged(object sender, ListChangedEventArgs e)
        {
            // Only additions can create the first cell; other list changes are ignored.
            if (e.ListChangedType != ListChangedType.ItemAdded)
            {
                return;
            }

            // If the added item is not a cell, GetCell still returns null and the node keeps
            // waiting.
            this.AnnounceCell(this.GetCell(this.project));
        }
    }
}
