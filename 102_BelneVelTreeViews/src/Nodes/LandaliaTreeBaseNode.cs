/*
 * The shared base for this tree's nodes, wrapping an optional domain object and an optional parent
 * node. Edit operations (add, move, copy, cut, delete) are delegated to the parent node or to the
 * object store's clipboard manager. The node rebuilds its children through UpdateInnerList and
 * raises a Reset list change so the bound TreeViewAdv redraws. It can save and restore which tree
 * nodes were expanded by their full paths. Resource service and component framework lookups are
 * cached in static fields shared by all nodes. While assigned to a tag, the node forwards the
 * domain object's property changes as its own.
 */
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.CoreUtil.Logging;
using BelneVel.TreeViews.Nodes.Interfaces;
using BelneVel.TreeViews.StructureProviders;

namespace BelneVel.TreeViews.Nodes
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;

    using Syritia.ObjectStore.DomainObjects;
    using Syritia.ObjectStore.Model;
    using Syritia.UIFramework;

    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.TreeViews.EditCommands;

    using Syncfusion.Windows.Forms.Tools;

    /// <summary>
    /// Defines the <see cref="LandaliaTreeBaseNode" />
    /// </summary>
    internal class LandaliaTreeBaseNode : NodeObject, IAddFilter, ILandaliaTreeBaseNode
    {
        /// <summary>
        /// Defines the innerList
        /// </summary>
        private readonly List<NodeObject> innerList = new List<NodeObject>(5);

        /// <summary>
        /// Defines the resourceService
        /// </summary>
        private static ICommonResourceService2 resourceService;

        /// <summary>
        /// Defines the componentFramework
        /// </summary>
        private static ISyritiaComponentFramework componentFramework;

        /// <summary>
        /// Defines the ClearUndoStack
        /// </summary>
        protected bool ClearUndoStack;

        /// <summary>
        /// Defines the domainObject
        /// </summary>
        private IDomainObject domainObject;

        /// <summary>
        /// Defines the parentTreeView
        /// </summary>
        private Syncfusion.Windows.Forms.Tools.TreeViewAdv parentTreeView;

        /// <summary>
        /// Initializes a new instance of the <see cref="LandaliaTreeBaseNode"/> class.
        /// </summary>
        /// <param name="domainObject">The domainObject<see cref="IDomainObject"/></param>
        /// <param name="parentNode">The parentNode<see cref="NodeObject"/></param>
        public LandaliaTreeBaseNode(IDomainObject domainObject, NodeObject parentNode)
            : this(parentNode.Provider)
        {
            // Only this constructor rejects a null object. The other constructors allow one, and
            // the properties fall back to ParentNode or DisplayName when it is null.
            if (domainObject == null)
            {
                throw new ArgumentNullException("domainObject", "You must provide a valid IDomainObject implementation");
            }

            this.domainObject = domainObject;
            // ParentNode has only a getter, so it can be set only in constructors and stays fixed
            // afterwards.
            this.ParentNode = parentNode;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LandaliaTreeBaseNode"/> class.
        /// </summary>
        /// <param name="provider">The provider<see cref="IStructureProvider"/></param>
        /// <param name="domainObject">The domainObject<see cref="IDomainObject"/></param>
        public LandaliaTreeBaseNode(IStructureProvider provider, IDomainObject domainObject)
            : this(provider)
        {
            // No null check here, so a node may be created without a domain object.
            this.domainObject = domainObject;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LandaliaTreeBaseNode"/> class.
        /// </summary>
        /// <param name="provider">The provider<see cref="IStructureProvider"/></param>
        /// <param name="parent">The parent<see cref="NodeObject"/></param>
        public LandaliaTreeBaseNode(IStructureProvider provider, NodeObject parent)
            : this(provider)
        {
            // Used for nodes with no domain object; Parent then resolves to ParentNode.Object.
            ParentNode = parent;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LandaliaTreeBaseNode"/> class.
        /// </summary>
        /// <param name="provider">The provider<see cref="IStructureProvider"/></param>
        public LandaliaTreeBaseNode(IStructureProvider provider)
            : base(provider)
        {
            // Every constructor chains here, so deleting is allowed by default until a subclass
            // such as FolderNode turns it off.
            AllowDelete = true;
        }

        /// <summary>
        /// The GetFilterList
        /// </summary>
        /// <param name="parentObject">The parentObject<see cref="object"/></param>
        /// <returns>The <see cref="IList{Type}"/></returns>
        public virtual IList<Type> GetFilterList(object parentObject)
        {
            // The base node supplies no filter types and returns null; subclasses override this to
            // supply a list for a given parent object.
            return null;
        }

        /// <summary>
        /// Gets or sets a value indicating whether AllowDelete
        /// </summary>
        public bool AllowDelete { get; set; }

        /// <summary>
        /// Gets the AllowRename.
        /// </summary>
        public override bool AllowRename => true;

        /// <summary>
        /// Gets a value indicating whether ClearTransactions
        /// </summary>
        public bool ClearTransactions { get; protected set; }

        /// <summary>
        /// Gets the Count.
        /// </summary>
        public override int Count => this.InnerList.Count;

        /// <summary>
        /// Gets or sets the DisplayName.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                // Reads the name through the domain object, unlike EditableDisplayName, which
                // first checks for null.
                return this.domainObject.DefaultName();
            }

            set
            {
                // Writes the new name into the model, so a rename in the tree changes the domain
                // object itself.
                this.domainObject.SetDefaultName(value);
            }
        }

        /// <summary>
        /// Gets the EditableDisplayName.
        /// </summary>
        public override string EditableDisplayName
        {
            get
            {
                // Without a domain object, the possibly overridden DisplayName is used, for
                // example a FolderNode's fixed caption.
                if (this.domainObject == null)
                {
                    return this.DisplayName;
                }

                // The name is taken for the current UI culture, so the edit box shows the
                // localized value being edited.
                return DefaultNameAttribute.GetValue(domainObject, CultureInfo.CurrentUICulture);
            }
        }

        /// <summary>
        /// Gets the Object.
        /// </summary>
        public override object Object => this.domainObject;

        /// <summary>
        /// Gets the Parent.
        /// </summary>
        public override object Parent => this.domainObject == null ? this.ParentNode.Object : this.domainObject.Parent;

        /// <summary>
        /// Gets the ParentNode.
        /// </summary>
        public virtual NodeObject ParentNode { get; }

        /// <summary>
        /// Gets the ResourceService.
        /// </summary>
        public ICommonResourceService2 ResourceService
        {
            get
            {
                // Static cache shared by every node. The first non-null result from any node's
                // provider site is kept, and a null result is looked up again next time.
                return resourceService ?? (resourceService = this.Provider.Site.GetService(typeof(ICommonResourceService2)) as ICommonResourceService2);
            }
        }

        /// <summary>
        /// Gets the ComponentFramework.
        /// </summary>
        public ISyritiaComponentFramework ComponentFramework
        {
            get
            {
                // Cached the same way as ResourceService; RefreshNode reads UserInteractive from
                // it.
                return componentFramework ?? (componentFramework = this.Provider.Site.GetService(typeof(ISyritiaComponentFramework)) as ISyritiaComponentFramework);
            }
        }

        /// <summary>
        /// Gets the ToolTipText.
        /// </summary>
        public virtual string ToolTipText => string.Empty;

        /// <summary>
        /// Gets the Provider.
        /// </summary>
        internal LandaliaTreeBaseViewProvider Provider => base.Provider as LandaliaTreeBaseViewProvider;

        /// <summary>
        /// Gets the InnerList.
        /// </summary>
        protected override IList InnerList
        {
            get
            {
                return this.innerList;
            }
        }

        /// <summary>
        /// Gets the ParentTreeView.
        /// </summary>
        protected TreeViewAdv ParentTreeViewAdv
        {
            get
            {
                if (this.parentTreeView == null)
                {
                    // Expects the provider's control to be a UserControl whose first child control
                    // is the TreeViewAdv. Any other layout yields null.
                    var control = this.Provider.Control as UserControl;
                    if ((control == null) || (control.Controls.Count == 0))
                    {
                        return null;
                    }

                    var treeView = control.Controls[0] as Syncfusion.Windows.Forms.Tools.TreeViewAdv;
                    var treeRoot = treeView?.Root;
                    // A tree view without a root is treated as not ready yet and is not cached, so
                    // a later access tries again.
                    if (treeRoot == null)
                    {
                        return null;
                    }
                    // Cached only after a usable root was found; from then on the control is no
                    // longer inspected.
                    this.parentTreeView = treeView;
                }

                return this.parentTreeView;
            }
        }

        /// <summary>
        /// The Add
        /// </summary>
        /// <param name="dataObject">The dataObject<see cref="IDataObject"/></param>
        /// <param name="index">The index<see cref="int"/></param>
        public override void Add(IDataObject dataObject, int index)
        {
            // A node does not accept drops itself; adding is forwarded to the parent, and nothing
            // happens without one.
            this.ParentNode?.Add(dataObject, index);
        }

        /// <summary>
        /// The CanAdd
        /// </summary>
        /// <param name="dataObject">The dataObject<see cref="IDataObject"/></param>
        /// <param name="index">The index<see cref="int"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public override bool CanAdd(IDataObject dataObject, int index)
        {
            // With no parent node the answer is false, matching Add, which then does nothing.
            return this.ParentNode != null && this.ParentNode.CanAdd(dataObject, index);
        }

        /// <summary>
        /// The CanCopy
        /// </summary>
        /// <returns>The <see cref="bool"/></returns>
        public virtual bool CanCopy()
        {
            // Only domain objects can be copied, and cells are excluded. Root nodes expose a cell
            // as their Object, so they never qualify.
            return this.Object is IDomainObject && !(this.Object is ICell);
        }

        /// <summary>
        /// The CanCut
        /// </summary>
        /// <returns>The <see cref="bool"/></returns>
        public virtual bool CanCut()
        {
            // Cutting is off in the base node; subclasses enable it by overriding.
            return false;
        }

        /// <summary>
        /// Determines whether the member can delete the current object from its owing list.
        /// </summary>
        /// <returns>A value indicating whether the current object can be deleted</returns>
        public override bool CanDelete()
        {
            // Reflects the AllowDelete flag, which is true unless a subclass or caller clears it.
            return this.AllowDelete;
        }

        /// <summary>
        /// The CanLink
        /// </summary>
        /// <param name="dataObject">The dataObject<see cref="IDataObject"/></param>
        /// <param name="index">The index<see cref="int"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public override bool CanLink(IDataObject dataObject, int index)
        {
            // Linking is never offered; Link does nothing, to match.
            return false;
        }

        /// <summary>
        /// The CanMove
        /// </summary>
        /// <param name="dataObject">The dataObject<see cref="IDataObject"/></param>
        /// <param name="index">The index<see cref="int"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public override bool CanMove(IDataObject dataObject, int index)
        {
            // Move permission comes entirely from the parent node, as Move does.
            return this.ParentNode != null && this.ParentNode.CanMove(dataObject, index);
        }

        /// <summary>
        /// The Copy
        /// </summary>
        public virtual void Copy()
        {
            // The type test is repeated because a subclass may override CanCopy to return true for
            // a node whose Object is not a domain object.
            if (this.CanCopy() && this.Object is IDomainObject)
            {
                Provider.ObjectStore.ClipboardManager.Copy(this.Object);
            }
        }

        /// <summary>
        /// The Cut
        /// </summary>
        public virtual void Cut()
        {
            if (this.CanCut())
            {
                // Reached only when an override of CanCut returns true. The domain object is
                // passed as IObject, or null if it is not one.
                Provider.ObjectStore.ClipboardManager.Cut(this.domainObject as IObject);
            }
        }

        /// <summary>
        /// The Delete
        /// </summary>
        public override void Delete()
        {
            // Order: base deletion first, then the model object is removed, then this node is
            // taken out of its parent's Children.
            base.Delete();
            this.domainObject?.Remove();


            // -1 covers both a missing parent node and a node that is not among the parent's
            // children; in both cases no list change is raised.
            int index = ParentNode?.Children.IndexOf(this) ?? -1;
            if (index != -1)
            {
                ParentNode.Children.RemoveAt(index);

                // ItemDeleted carries the index the node held before removal, so listeners can
                // drop the matching row. For example, the third child reports index 2.
                OnListChanged(ParentNode, new ListChangedEventArgs(ListChangedType.ItemDeleted, index));

            }

        }

        /// <summary>
        /// The GetFont
        /// </summary>
        /// <param name="defaultFont">The defaultFont<see cref="Font"/></param>
        /// <returns>The <see cref="Font"/></returns>
        public virtual Font GetFont(Font defaultFont)
        {
            // Returns the tree's font unchanged; subclasses override this to restyle their
            // caption.
            return defaultFont;
        }

        /// <summary>
        /// The GetOverlayImageIndex
        /// </summary>
        /// <returns>The <see cref="int"/></returns>
        public virtual int GetOverlayImageIndex()
        {
            // Returns -1 by default; subclasses override this to supply an overlay index.
            return -1;
        }

        /// <summary>
        /// The GetTextColor
        /// </summary>
        /// <param name="defaultColor">The defaultColor<see cref="Color"/></param>
        /// <returns>The <see cref="Color"/></returns>
        public virtual Color GetTextColor(Color defaultColor)
        {
            // Returns the tree's colour unchanged unless a subclass overrides it.
            return defaultColor;
        }

        /// <summary>
        /// The Link
        /// </summary>
        /// <param name="dataObject">The dataObject<see cref="IDataObject"/></param>
        /// <param name="index">The index<see cref="int"/></param>
        public override void Link(IDataObject dataObject, int index)
        {
        }

        /// <summary>
        /// The Move
        /// </summary>
        /// <param name="dataObject">The dataObject<see cref="IDataObject"/></param>
        /// <param name="index">The index<see cref="int"/></param>
        public override void Move(IDataObject dataObject, int index)
        {
            // Like Add, moving is forwarded to the parent node and is skipped without one.
            this.ParentNode?.Move(dataObject, index);
        }

        /// <summary>
        /// The OnDoubleClicked
        /// </summary>
        /// <returns>The <see cref="bool"/></returns>
        public virtual bool OnDoubleClicked()
        {
            // Returns false by default; subclasses override this to react to a double-click.
            return false;
        }

        /// <summary>
        /// The Clean
        /// </summary>
        internal virtual void Clean()
        {
            // Depth first: each child cleans its own subtree before this list is emptied, so
            // nested nodes also drop their domain objects.
            foreach (var child in this.InnerList)
            {
                (child as LandaliaTreeBaseNode)?.Clean();
            }

            this.InnerList.Clear();
            // After this, domain-object-based members fall back or no longer reach the model.
            // OnUnassignedFromTag then finds no object to unsubscribe from.
            this.domainObject = null;
        }

        /// <summary>
        /// The DoPostProcessing
        /// </summary>
        internal virtual void DoPostProcessing()
        {
            // Runs only when a subclass has set ClearUndoStack; otherwise it does nothing.
            if (!this.ClearUndoStack)
            {
                return;
            }

            // The undo history is cleared before the solution is saved, and the flag is reset
            // afterwards, so one request triggers the work once.
            Provider.ObjectStore.CurrentTransactionDomain.ClearTransactions();
            Provider.ObjectStore.Solution.Save();
            this.ClearUndoStack = false;
        }

        /// <summary>
        /// The GetContextMenuCommands
        /// </summary>
        /// <returns>The <see cref="Command[]"/></returns>
        internal virtual Command[] GetContextMenuCommands()
        {
            // Returns an empty array, meaning no context menu entries unless a subclass overrides
            // this.
            return new Command[] { };
        }

        /// <summary>
        /// The RefreshNode
        /// </summary>
        internal void RefreshNode()
        {
            // In a non-interactive session no tree is shown, so rebuilding the children is skipped
            // altogether.
            if (!this.ComponentFramework.UserInteractive)
            {
                return;
            }

            // Any exception is written to the console and swallowed, so a failed rebuild does not
            // abort the caller, such as OnAssignedToTag.
            try
            {
                this.RefreshNode(false);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// The RefreshNode
        /// </summary>
        /// <param name="restoreTreeExpandState">The restoreTreeExpandState<see cref="bool"/></param>
        internal void RefreshNode(bool restoreTreeExpandState)
        {
            if (restoreTreeExpandState)
            {
                // Expanded nodes are remembered by full path because the TreeViewAdv nodes are
                // recreated by the Reset below.
                IList<string> expandedNodes = this.GetExpandedTreeNodes();
                var saveSelectedObject = this.Provider.UIFramework.SelectedObject;
                // Selection is parked on AtomsDeleteUICommand.EmptySelection while the children
                // are rebuilt, and put back afterwards.
                this.Provider.UIFramework.SelectedObject = AtomsDeleteUICommand.EmptySelection;
                this.UpdateInnerList();
                // Reset with index -1 tells listeners the whole child list changed, not a single
                // item.
                this.OnListChanged(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
                // Paths are re-expanded only after the Reset has rebuilt the tree nodes they refer
                // to.
                this.RestoreExpandedTreeNodes(expandedNodes);
                // If nothing was selected before, this node's own object becomes the selection.
                this.Provider.UIFramework.SelectedObject = saveSelectedObject ?? new SelectionObject(this.Object);
            }
            else
            {
                // Same rebuild without saving expansion or selection; RefreshNode() uses this
                // cheaper path.
                this.UpdateInnerList();
                this.OnListChanged(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
            }
        }

        /// <summary>
        /// The BeginUpdate
        /// </summary>
        protected void BeginUpdate()
        {
            // Does nothing when no tree view is found; callers pair this with EndUpdate.
            this.ParentTreeViewAdv?.BeginUpdate();
        }

        /// <summary>
        /// The EndUpdate
        /// </summary>
        protected void EndUpdate()
        {
            this.ParentTreeViewAdv?.EndUpdate();
        }

        /// <summary>
        /// The GetDeviceControllerFromDataObject
        /// </summary>
        /// <param name="dataObject">The dataObject<see cref="IDataObject"/></param>
        /// <returns>The <see cref="IDeviceController"/></returns>
        protected IDeviceController GetDeviceControllerFromDataObject(IDataObject dataObject)
        {
            // Only the first dropped descriptor is examined; any further items are ignored.
            var descriptors = Provider.ObjectStore.ClipboardManager.GetDropData(dataObject);
            if (descriptors != null && descriptors.Length > 0)
            {
                var item = Provider.ObjectStore.ClipboardManager.GetObject(descriptors[0]);
                // Returns null when the first item is not a device controller.
                if (item is IDeviceController)
                {
                    return item as IDeviceController;
                }
            }

            return null;
        }

        /// <summary>
        /// The GetObjectFromDataObject
        /// </summary>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        /// <param name="dataObject">The dataObject<see cref="IDataObject"/></param>
        /// <param name="descriptionName">The descriptionName<see cref="string"/></param>
        /// <returns>The <see cref="T"/></returns>
        internal T GetObjectFromDataObject<T>(IDataObject dataObject, string descriptionName)
            where T : class
        {
            // The direct lookup is tried first; the reflection path below is used only when it
            // yields nothing of type T.
            var o = dataObject.GetData(descriptionName) as T;

            if (o != null)
            {
                return o;
            }

            // Reads a private field named "innerData" on the data object's runtime type; if that
            // type has none, the result is null.
            var field = dataObject.GetType().GetField("innerData", BindingFlags.Instance | BindingFlags.NonPublic);
            if (field == null)
            {
                return null;
            }

            var innerData = field.GetValue(dataObject);
            // A second "innerData" level is read from the wrapped object, expecting a WPF
            // System.Windows.DataObject inside.
            field = innerData.GetType().GetField("innerData", BindingFlags.Instance | BindingFlags.NonPublic);

            var innerInnerData = field?.GetValue(innerData) as System.Windows.DataObject;
            // If the inner object is not a WPF data object or lacks the format, the result is
            // null.
            o = innerInnerData?.GetData(descriptionName) as T;

            return o;
        }

        /// <summary>
        /// The GetExistingNames
        /// </summary>
        /// <returns>The <see cref="IEnumerable{string}"/></returns>
        protected virtual IEnumerable<string> GetExistingNames()
        {
            // Uses each child's editable name; entries in the list that are not NodeObjects are
            // skipped by OfType.
            return this.InnerList.OfType<NodeObject>().Select(child => child.EditableDisplayName);
        }

        /// <summary>
        /// The GetExpandedTreeNodes
        /// </summary>
        /// <returns>The <see cref="IList{string}"/></returns>
        protected IList<string> GetExpandedTreeNodes()
        {
            // With no tree view or no root object there is nothing to record, so an empty list is
            // returned rather than null.
            if (this.ParentTreeViewAdv == null || this.Provider.Control.RootObject == null)
            {
                return new List<string>(0);
            }

            var expandedNodes = new List<string>(this.ParentTreeViewAdv.ExpandedNodes.Count);
            var expandedArrayList = this.ParentTreeViewAdv.ExpandedNodes;

            foreach (TreeNodeAdv expandedNode in expandedArrayList)
            {
                // FullPath joins the captions from the root down, so siblings with identical names
                // yield the same path and both map to the first match when restored.
                expandedNodes.Add(expandedNode.FullPath);
            }

            return expandedNodes;
        }

        /// <summary>
        /// The OnAssignedToTag
        /// </summary>
        protected override void OnAssignedToTag()
        {
            // Children are rebuilt before the property-change subscription, which
            // OnUnassignedFromTag removes again.
            this.RefreshNode();
            if (this.domainObject != null)
            {
                ((INotifyPropertyChanged)this.domainObject).PropertyChanged += this.OnObjectPropertyChanged;
            }
        }

        /// <summary>
        /// The OnObjectPropertyChanged
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="PropertyChangedEventArgs"/></param>
        protected virtual void OnObjectPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every property change of the domain object is passed on, with this node as the
            // sender.
            this.OnPropertyChanged(this, e);
        }

        /// <summary>
        /// The OnUnassignedFromTag
        /// </summary>
        protected override void OnUnassignedFromTag()
        {
            if (this.domainObject != null)
            {
                ((INotifyPropertyChanged)this.domainObject).PropertyChanged -= this.OnObjectPropertyChanged;
            }
        }

        /// <summary>
        /// The RefreshParentNode
        /// </summary>
        /// <param name="restoreExpandState">Description.</param>
        protected void RefreshParentNode(bool restoreExpandState = false)
        {
            (this.ParentNode as LandaliaTreeBaseNode)?.RefreshNode(restoreExpandState);
        }

        /// <summary>
        /// The RestoreExpandedTreeNodes
        /// </summary>
        /// <param name="expandedNodes">The expandedNodes<see cref="IList{string}"/></param>
        protected void RestoreExpandedTreeNodes(IList<string> expandedNodes)
        {
            // Nothing is restored when there is no list or no tree view.
            if (expandedNodes == null || this.ParentTreeViewAdv == null)
            {
                return;
            }

            foreach (string fullPath in expandedNodes)
            {
                // Paths that no longer exist after the rebuild are skipped silently.
                this.ParentTreeViewAdv.GetNodeFromPath(fullPath)?.Expand();
            }
        }
    }
}
