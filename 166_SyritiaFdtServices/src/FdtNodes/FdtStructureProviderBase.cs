using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStoreUI.StructureProvider;
using Syritia.Fdt.UI.Controls;
using Syritia.UIFramework;
using System.ComponentModel;

namespace Syritia.Fdt.Services.FdtNodes
{
    /// <summary>
    /// The base class for custom structure providers.
    /// </summary>
    internal abstract class FdtStructureProviderBase : Component,
                                                             IStructureProvider<BaseNode>
    {
        /// <summary>
        /// Resolved lazily on first use through the component site; stays null until the container
        /// property is read after siting.
        /// </summary>
        private ISyritiaFdtContainer syritiaFdtContainer;
        private ICommonResourceService2 commonResourceService2;
        private IAuthorizationService authorizationService;
        private IStructureViewControl control;
        private DtmImageListHelper dtmImageListHelper;

        // Maps a project node to a node.
        private readonly Dictionary<object, BaseNode> mapping = new Dictionary<object, BaseNode>();

        #region Provided Helpers

        /// <summary>
        /// Get the SyritiaFdtContainer requested via the service mechanism.
        /// </summary>
        internal ISyritiaFdtContainer SyritiaFdtContainer
        {
            get
            {
                // Lookup happens once; a missing service throws instead of returning null, so
                // callers never see a null container.
                if (this.syritiaFdtContainer == null)
                {
                    this.syritiaFdtContainer = this.GetService(typeof (ISyritiaFdtContainer)) as ISyritiaFdtContainer;
                    if (this.syritiaFdtContainer == null)
                    {
                        throw new ServiceNotFoundException("ISyritiaFdtContainer", "FDTStructureProvider");
                    }
                }
                return this.syritiaFdtContainer;
            }
        }

        /// <summary>
        /// Gets the CommonResourceService2 requested via the service mechanism.
        /// </summary>
        protected ICommonResourceService2 CommonResourceService2
        {
            get
            {
                if (this.commonResourceService2 == null)
                {
                    this.commonResourceService2 = this.GetService(typeof(ICommonResourceService2)) as ICommonResourceService2;
                    if (this.commonResourceService2 == null)
                    {
                        throw new ServiceNotFoundException("ICommonResourceService2", "FDTStructureProvider");
                    }
                }
                return this.commonResourceService2;
            }
        }

        /// <summary>
        /// Gets the IAuthorizationService requested via the service mechanism.
        /// </summary>
        public IAuthorizationService AuthorizationService
        {
            get
            {
                if (this.authorizationService == null)
                {
                    this.authorizationService = this.GetService(typeof(IAuthorizationService)) as IAuthorizationService;
                    if (this.authorizationService == null)
                    {
                        throw new ServiceNotFoundException("IAuthorizationService", "FDTStructureProvider");
                    }
                }
                return this.authorizationService;
            }
        }

        #endregion

        /// <summary>
        /// Creates a new node object.
        /// </summary>
        /// <param name="obj">The object to create the node for.</param>
        /// <returns>The node object.</returns>
        protected abstract BaseNode CreateNodeObject(object obj);

        /// <summary>
        /// Implemented virtual function that immediately initializes the class.
        /// </summary>
        protected virtual void Initialize()
        {
            // Needs the common resource service, so this only works once a site is assigned;
            // Site's setter is what calls this method.
            this.dtmImageListHelper = new DtmImageListHelper(this.CommonResourceService2);

            // handle project closed event in order to clear mapping
            this.SyritiaFdtContainer.ProjectClosed += SyritiaFdtContainer_ProjectClosed;
        }

        private void SyritiaFdtContainer_ProjectClosed(object sender, Syritia.Fdt.Container.ProjectClosedEventArgs e)
        {
            this.mapping.Clear();
        }

        #region IStructureProvider<BaseNode> Member

        /// <summary>
        /// Checks whether the data can be copied to the target.
        /// </summary>
        /// <param name="dataObject">The data object with the data to copy.</param>
        /// <param name="target">The node object to get the data.</param>
        /// <param name="mode">The kind of copying.</param>
        /// <returns>True, if the data can be copied.</returns>
        public virtual bool CanCopy(IDataObject dataObject, BaseNode target, InsertMode mode)
        {
            return false;
        }

        /// <summary>
        /// Checks whether the data can be linked to the target.
        /// </summary>
        /// <param name="dataObject">The data object with the data to link.</param>
        /// <param name="target">The node object to get the data.</param>
        /// <param name="mode">The kind of linking.</param>
        /// <returns>True, if the data can be linked.</returns>
        public virtual bool CanLink(IDataObject dataObject, BaseNode target, InsertMode mode)
        {
            return false;
        }

        /// <summary>
        /// Checks whether the data can be moved to the target.
        /// </summary>
        /// <param name="dataObject">The data object with the data to move.</param>
        /// <param name="target">The node object to get the data.</param>
        /// <param name="mode">The kind of moving.</param>
        /// <returns>True, if the data can be moved.</returns>
        public virtual bool CanMove(IDataObject dataObject, BaseNode target, InsertMode mode)
        {
            return false;
        }

        /// <summary>
        /// Checks whether the node object can be deleted.
        /// </summary>
        /// <param name="nodeObj">The node object to check.</param>
        /// <returns>True, if the node object can be deleted.</returns>
        public bool CanDelete(BaseNode nodeObj)
        {
            // A null node is reported as not deletable rather than throwing, unlike most other
            // members here.
            return nodeObj != null && nodeObj.CanDelete();
        }

        /// <summary>
        /// Checks whether the node object can be renamed.
        /// </summary>
        /// <param name="nodeObj">The node object to check.</param>
        /// <returns>True, if the node object can be renamed.</returns>
        public bool CanRename(BaseNode nodeObj)
        {
            // No null check: a null node throws NullReferenceException here.
            return nodeObj.AllowRename;
        }

        /// <summary>
        /// Copies the data as instructed by the user.
        /// </summary>
        /// <param name="dataObject">The data object with the data to copy.</param>
        /// <param name="target">The node object to get the data.</param>
        /// <param name="mode">The kind of copying.</param>
        /// <returns>True, if the data has been copied; false otherwise.</returns>
        public virtual bool Copy(IDataObject dataObject, BaseNode target, InsertMode mode)
        {
            return false;
        }

        /// <summary>
        /// Deletes the DTM of the node object as instructed by the user.
        /// </summary>
        /// <param name="nodeObj">The node object to delete.</param>
        /// <returns>Always false.</returns>
        /// <remarks>
        /// This only removes the DTM from the model, not the node in the GUI. 
        /// Because the model change notification is used to update the GUI.
        /// </remarks>
        public bool Delete(BaseNode nodeObj)
        {
            // Only device proxies are removed; a node whose project node is something else, such
            // as the project root, is silently ignored.
            if (nodeObj != null)
            {
                IDtmProxy dtmProxy = nodeObj.ProjectNode as IDtmProxy;
                if (dtmProxy != null)
                {
                    // The tree is updated afterwards by the model change notification, not here,
                    // which is why false is returned.
                    this.SyritiaFdtContainer.RemoveChild(dtmProxy);
                }
            }

            return false;
        }

        /// <summary>
        /// Checks whether the node object is enabled.
        /// </summary>
        /// <param name="nodeObj">The node object to check.</param>
        /// <returns>True, if enabled.</returns>
        public bool Enabled(BaseNode nodeObj)
        {
            if (nodeObj == null)
            {
                throw new ArgumentNullException("nodeObj");
            }
            return nodeObj.Enabled;
        }

        /// <summary>
        /// Returns the current state of the check box for the node object.
        /// </summary>
        /// <param name="nodeObj">The node object with the check box.</param>
        /// <returns>The current state of the check box for the node object</returns>
        public CheckState GetCheckState(BaseNode nodeObj)
        {
            return CheckState.Unchecked;
        }

        /// <summary>
        /// Gets the child node objects of the given node object.
        /// </summary>
        /// <param name="nodeObj">The node object to check.</param>
        /// <returns>The child node objects.</returns>
        public IList<BaseNode> GetChildren(BaseNode nodeObj)
        {
            if (nodeObj == null)
            {
                throw new ArgumentNullException("nodeObj");
            }

            var children = new List<BaseNode>();

            // Children that yield no node (CreateNodeObject returning null) are dropped, so the
            // result may be shorter than the underlying child list.
            foreach (object child in nodeObj.Children)
            {
                BaseNode childNodeObj = this.GetNodeObject(child);
                if (childNodeObj != null)
                {
                    children.Add(childNodeObj);
                }
            }

            return children;
        }

        /// <summary>
        /// Gets the display name of the given node object.
        /// </summary>
        /// <param name="nodeObj">The node object to check.</param>
        /// <returns>The display name of the given node object.</returns>
        public string GetDisplayName(BaseNode nodeObj)
        {
            if (nodeObj == null)
            {
                throw new ArgumentNullException("nodeObj");
            }

            string displayName = nodeObj.DisplayName;
            // Null names become an empty string so the tree control never receives null.
            if (displayName == null)
            {
                displayName = string.Empty;
            }

            return displayName;
        }

        /// <summary>
        /// Gets the editable name of the given node object to be used in in-place editing.
        /// </summary>
        /// <param name="nodeObj">The node object to check.</param>
        /// <returns>The in-place editable display string.</returns>
        public string GetEditableDisplayName(BaseNode nodeObj)
        {
            if (nodeObj == null)
            {
                throw new ArgumentNullException("nodeObj");
            }

            string displayName = nodeObj.EditableDisplayName;
            if (displayName == null)
            {
                displayName = string.Empty;
            }

            return displayName;
        }

        /// <summary>
        /// Gets the font of the given node object.
        /// </summary>
        /// <param name="nodeObj">The node object to check.</param>
        /// <param name="defaultFont">The default font for the control.</param>
        /// <returns>The new font.</returns>
        public virtual Font GetFont(BaseNode nodeObj, Font defaultFont)
        {
            if (nodeObj == null)
            {
                throw new ArgumentNullException("nodeObj");
            }

            return nodeObj.GetFont(defaultFont);
        }

        /// <summary>
        /// Gets the index of the icon of the given node object.
        /// </summary>
        /// <param name="nodeObj">The node object to check.</param>
        /// <returns>The index of the icon, or -1 if no icon.</returns>
        public int GetImageIndex(BaseNode nodeObj)
        {
            if (nodeObj == null)
            {
                throw new ArgumentNullException("nodeObj");
            }

            // The icon is chosen from the tag, not from the node, so nodes sharing a tag type
            // share an icon.
            return this.dtmImageListHelper.GetImageIndex(nodeObj.Tag);
        }

        /// <summary>
        /// Gets the image of the root node.
        /// </summary>
        /// <returns>The image of the root node.</returns>
        internal object GetRootNodeImage()
        {
            // Indexer by key returns null if no image with that key was added to the list.
            return this.dtmImageListHelper.DtmImageList.Images["RootNodeIcon"];
        }

        /// <summary>
        /// Gets the node object for the object, maybe from mapping.
        /// </summary>
        /// <param name="obj">An object.</param>
        /// <returns>The node object, or null.</returns>
        public BaseNode GetNodeObject(object obj)
        {
            BaseNode nodeObj = null;

            // Any domain object is redirected to the project, so all domain objects share the
            // single project node in the mapping.
            if (obj is IDomainObject)
            {
                obj = this.SyritiaFdtContainer.Project;
            }

            // A null object returns null without touching the mapping; otherwise an existing node
            // is reused so each object has at most one node.
            if (obj != null && !this.mapping.TryGetValue(obj, out nodeObj))
            {
                nodeObj = this.CreateNodeObject(obj);
                if (nodeObj != null)
                {
                    // Only non-null nodes are cached, so objects the subclass refuses are asked
                    // for again on every call.
                    this.mapping.Add(obj, nodeObj);
                }
            }

            return nodeObj;
        }

        /// <summary>
        /// Gets the referenced data object for the given node object.
        /// </summary>
        /// <param name="nodeObj">The node object to check.</param>
        /// <returns>The referenced data object.</returns>
        public object GetObject(BaseNode nodeObj)
        {
            if (nodeObj == null)
            {
                throw new ArgumentNullException("nodeObj");
            }

            // the underlying Tag (IProjectNode)
            return nodeObj.Object;
        }

        /// <summary>
        /// Gets the index of the overlay icon of the given node object.
        /// </summary>
        /// <param name="nodeObj">The node object to check.</param>
        /// <returns>The index of the overlay icon, or -1 if no overlay icon.</returns>
        public int GetOverlayImageIndex(BaseNode nodeObj)
        {
            if (nodeObj == null)
            {
                throw new ArgumentNullException("nodeObj");
            }

            // The node decides which overlay it wants; the helper only turns that into an index in
            // the overlay list.
            return this.dtmImageListHelper.GetOverlayImageIndex(nodeObj.GetOverlayIcon());
        }

        /// <summary>
        /// Gets the text color of the given node object.
        /// </summary>
        /// <param name="nodeObj">The node object to check.</param>
        /// <param name="defaultColor">The default text color.</param>
        /// <returns>The text color of the given node object.</returns>
        public Color GetTextColor(BaseNode nodeObj, Color defaultColor)
        {
            if (nodeObj == null)
            {
                throw new ArgumentNullException("nodeObj");
            }

            return nodeObj.GetTextColor(defaultColor);
        }

        /// <summary>
        /// Gets the tool tip text of the given node object.
        /// </summary>
        /// <param name="nodeObj">The node object to check.</param>
        /// <returns>The tool tip text.</returns>
        public string GetToolTipText(BaseNode nodeObj)
        {
            return string.Empty;
        }

        /// <summary>
        /// Checks whether the node object has children.
        /// </summary>
        /// <param name="nodeObj">The node object to check.</param>
        /// <returns>True, if the node object has children.</returns>
        public bool HasChildren(BaseNode nodeObj)
        {
            if (nodeObj == null)
            {
                throw new ArgumentNullException("nodeObj");
            }
            return nodeObj.HasChildren;
        }

        /// <summary>
        /// Gets or sets the image list which is shown when not overlapping.
        /// </summary>
        /// <remarks>
        /// Each provider should have its own image lists which are shared among its node objects.
        /// </remarks>
        public ImageList ImageList
        {
            get
            {
                return this.dtmImageListHelper.DtmImageList;
            }
            set
            {
                // The lists come from the image helper and belong to this provider, so replacing
                // them from outside is refused.
                throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "The method or operation is not supported."));
            }
        }

        /// <summary>
        /// Checks whether the node object is a leaf.
        /// </summary>
        /// <param name="nodeObj">The node object to check.</param>
        /// <returns>True, if the node object is a leaf.</returns>
        public virtual bool IsLeaf(BaseNode nodeObj)
        {
            if (nodeObj == null)
            {
                throw new ArgumentNullException("nodeObj");
            }
            // Don't hide the root node, although it has no parent.
            if (nodeObj.Parent == null)
            {
                return false;
            }

            return !this.HasChildren(nodeObj);
        }

        /// <summary>
        /// Links the data to the target as instructed by the user.
        /// </summary>
        /// <param name="dataObject">The data object with the data to link.</param>
        /// <param name="target">The node object to get the data.</param>
        /// <param name="mode">The kind of linking.</param>
        /// <returns>True, if the data has been linked; false otherwise.</returns>
        public virtual bool Link(IDataObject dataObject, BaseNode target, InsertMode mode)
        {
            return false;
        }

        /// <summary>
        /// Moves the data to the target as instructed by the user.
        /// </summary>
        /// <param name="dataObject">The data object with the data to move.</param>
        /// <param name="target">The node object to get the data.</param>
        /// <param name="mode">The kind of moving.</param>
        /// <returns>True, if the data has been moved; false otherwise.</returns>
        public virtual bool Move(IDataObject dataObject, BaseNode target, InsertMode mode)
        {
            return false;
        }

        /// <summary>
        /// The given node object has been added.
        /// </summary>
        /// <param name="nodeObj">The node object to add.</param>
        /// <param name="propertyChangedEventHandler">Need to trigger proper refreshs.</param>
        /// <param name="listChangedEventHandler">Need to trigger proper refreshs.</param>
        public void NodeAdded(BaseNode nodeObj, PropertyChangedEventHandler propertyChangedEventHandler,
            ListChangedEventHandler listChangedEventHandler)
        {
            if (nodeObj == null)
            {
                throw new ArgumentNullException("nodeObj");
            }

            // Binds the node to its tag before events are wired; NodeRemoved undoes both in
            // reverse order.
            nodeObj.AssignedToTag(); // We don't want to have dangling references.

            nodeObj.PropertyChanged += propertyChangedEventHandler;
            nodeObj.ListChanged += listChangedEventHandler;

            if (nodeObj.Object == null)
            {
                return;
            }

            BaseNode mappedNodeObj;
            // An existing entry wins; a second node for the same object is not registered, so Add
            // cannot throw on duplicates.
            if (!this.mapping.TryGetValue(nodeObj.Object, out mappedNodeObj))
            {
                this.mapping.Add(nodeObj.Object, nodeObj);
            }
        }

        /// <summary>
        /// The given node object has been removed.
        /// </summary>
        /// <param name="nodeObj">The node object beeing removed.</param>
        /// <param name="propertyChangedEventHandler">Need to remove event handler.</param>
        /// <param name="listChangedEventHandler">Need to remove event handler.</param>
        public void NodeRemoved(BaseNode nodeObj, PropertyChangedEventHandler propertyChangedEventHandler,
            ListChangedEventHandler listChangedEventHandler)
        {
            if (nodeObj == null)
            {
                throw new ArgumentNullException("nodeObj");
            }

            // Handlers are detached first so the unassigned node cannot raise events into the
            // view.
            nodeObj.PropertyChanged -= propertyChangedEventHandler;
            nodeObj.ListChanged -= listChangedEventHandler;
            nodeObj.UnassignedFromTag();

            if (nodeObj.Object == null)
            {
                return;
            }

            BaseNode mappedNodeObj;
            // The entry is removed even if it maps to a different node than the one being removed.
            if (this.mapping.TryGetValue(nodeObj.Object, out mappedNodeObj))
            {
                this.mapping.Remove(nodeObj.Object);
            }
        }

        /// <summary>
        /// Processes double-click events.
        /// </summary>
        /// <param name="nodeObj">The node object that was double-clicked.</param>
        public virtual void OnDoubleClick(BaseNode nodeObj)
        {
        }

        /// <summary>
        /// A context menu is about to be displayed.
        /// </summary>
        /// <param name="contextMenu">A object with the data for this context menu.</param>
        public virtual ISyritiaContextMenu2 OnShowContextMenu(ISelectedObject selectedObject, ISyritiaContextMenu2 contextMenu)
        {
            return contextMenu;
        }

        /// <summary>
        /// Gets or sets the image list which is shown when overlapping.
        /// </summary>
        /// <remarks>
        /// Each provider should have its own image lists which are shared among its node objects.
        /// </remarks>
        public ImageList OverlayImageList
        {
            get
            {
                return this.dtmImageListHelper.OverlayImageList;
            }
            set
            {
                throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "The method or operation is not supported."));
            }
        }

        /// <summary>
        /// Sets the display name of the given node object.
        /// </summary>
        /// <param name="nodeObj">The node object to set.</param>
        /// <param name="value">The new display name</param>
        /// <returns>The new display name</returns>
        public string SetDisplayName(BaseNode nodeObj, string value)
        {
            if (nodeObj == null)
            {
                throw new ArgumentNullException("nodeObj");
            }

            nodeObj.DisplayName = value;
            return this.GetDisplayName(nodeObj);
        }

        /// <summary>
        /// Tries to find a node object for a data object.
        /// </summary>
        /// <param name="obj">The data object.</param>
        /// <param name="nodeObj">The found node object.</param>
        /// <returns>True if a node object is available.</returns>
        public bool TryGetNodeObject(object obj, out BaseNode nodeObj)
        {
            // Only looks up; unlike GetNodeObject it never creates a node and does not redirect
            // domain objects to the project.
            return this.mapping.TryGetValue(obj, out nodeObj);
        }

        #endregion

        #region IStructureProvider Member

        bool IStructureProvider.CanCopy(IDataObject dataObject, object target, InsertMode mode)
        {
            return this.CanCopy(dataObject, (BaseNode) target, mode);
        }

        bool IStructureProvider.CanDelete(object nodeObj)
        {
            return this.CanDelete((BaseNode) nodeObj);
        }

        bool IStructureProvider.CanLink(IDataObject dataObject, object target, InsertMode mode)
        {
            return this.CanLink(dataObject, (BaseNode) target, mode);
        }

        bool IStructureProvider.CanMove(IDataObject dataObject, object target, InsertMode mode)
        {
            return this.CanMove(dataObject, (BaseNode) target, mode);
        }

        bool IStructureProvider.CanRename(object nodeObj)
        {
            return this.CanRename((BaseNode) nodeObj);
        }

        /// <summary>
        /// Gets or sets the structure view which uses this structure provider.
        /// </summary>
        public IStructureViewControl Control
        {
            get
            {
                return this.control;
            }
            set
            {
                this.control = value;
                // Subclasses are notified on every assignment, including assigning null.
                this.OnControlAssigned();
            }
        }

        /// <summary>
        /// Called when the control is assigned to this structure provider.
        /// </summary>
        protected virtual void OnControlAssigned()
        {
        }

        bool IStructureProvider.Copy(IDataObject dataObject, object target, InsertMode mode)
        {
            return this.Copy(dataObject, (BaseNode) target, mode);
        }

        bool IStructureProvider.Delete(object nodeObj)
        {
            return this.Delete((BaseNode) nodeObj);
        }

        bool IStructureProvider.Enabled(object nodeObj)
        {
            return this.Enabled((BaseNode) nodeObj);
        }

        /// <summary>
        /// Makes sure the node object is visible.
        /// </summary>
        /// <param name="obj">The object to show.</param>
        /// <remarks>
        /// This does not have to work. It is called from 
        /// Syritia.ObjectStoreUI.StructureProvider.StructureProvider.EnsureVisible(object).
        /// </remarks>
        public virtual void EnsureVisible(object obj)
        {
            throw new NotSupportedException("Syritia.ObjectStoreUI.StructureProvider.StructureProvider.EnsureVisible( object obj )");
        }

        CheckState IStructureProvider.GetCheckState(object nodeObj)
        {
            return this.GetCheckState((BaseNode) nodeObj);
        }

        /// <summary>
        /// Same filtering as GetChildren, but typed for the non-generic interface.
        /// </summary>
        private IList<NodeObject> GetChildrenAsNodeObjects(NodeObject nodeObj)
        {
            var children = new List<NodeObject>();

            foreach (object child in nodeObj.Children)
            {
                BaseNode childNodeObj = this.GetNodeObject(child);
                if (childNodeObj != null)
                {
                    children.Add(childNodeObj);
                }
            }

            return children;
        }

        IList IStructureProvider.GetChildren(object nodeObj)
        {
            // The list is of NodeObject so the non-generic IList cast holds for the base
            // interface.
            return (IList) this.GetChildrenAsNodeObjects((BaseNode) nodeObj);
        }

        string IStructureProvider.GetDisplayName(object nodeObj)
        {
            return this.GetDisplayName((BaseNode) nodeObj);
        }

        /// <summary>
        /// Gets the data object to use for dragging.
        /// </summary>
        /// <param name="tags">The tags of the dragged nodes.</param>
        /// <returns>The data object to use for dragging.</returns>
        public IDataObject GetDragData(object[] tags)
        {
            if (tags == null)
            {
                throw new ArgumentNullException("tags");
            }
            var nodeObjList = new List<IProjectNode>();
            // Entries that are not nodes or have no tag are skipped; an empty list is still packed
            // when nothing qualifies.
            foreach (object tag in tags)
            {
                var nodeObj = tag as BaseNode;
                if (nodeObj != null && nodeObj.Tag != null)
                {
                    nodeObjList.Add(nodeObj.Tag);
                }
            }
            var dataObject = new DataObject();
            // Keyed by the list type; GetDroppedData reads the same key first.
            dataObject.SetData(typeof(IList<IProjectNode>), nodeObjList);
            return dataObject;
        }

        /// <summary>
        /// Gets the node objects of the given data object that has been dropped.
        /// </summary>
        /// <param name="dataObject">The data object with the dropped data.</param>
        /// <returns>The node objects of the given data object.</returns>
        public IList<IProjectNode> GetDroppedData(IDataObject dataObject)
        {
            // Falls back to the drag item format of the tree control, which carries a single
            // project node; returns null if neither format is present.
            IList<IProjectNode> nodeObjs = dataObject.GetData(typeof(IList<IProjectNode>)) as IList<IProjectNode>;

            if (nodeObjs == null)
            {
                FdtTreeDragDropItemArgs dataItem =
                    dataObject.GetData(typeof(FdtTreeDragDropItemArgs).FullName, false) as
                    FdtTreeDragDropItemArgs;
                if (dataItem != null)
                {
                    nodeObjs = new List<IProjectNode>();
                    nodeObjs.Add(dataItem.ProjectNode);
                }
            }
            return nodeObjs;
        }

        string IStructureProvider.GetEditableDisplayName(object nodeObj)
        {
            return this.GetEditableDisplayName((BaseNode) nodeObj);
        }

        Font IStructureProvider.GetFont(object nodeObj, Font defaultFont)
        {
            return this.GetFont((BaseNode) nodeObj, defaultFont);
        }

        int IStructureProvider.GetImageIndex(object nodeObj)
        {
            return this.GetImageIndex((BaseNode) nodeObj);
        }

        object IStructureProvider.GetNodeObject(object obj)
        {
            return this.GetNodeObject(obj);
        }

        object IStructureProvider.GetObject(object nodeObj)
        {
            return this.GetObject((BaseNode) nodeObj);
        }

        int IStructureProvider.GetOverlayImageIndex(object nodeObj)
        {
            return this.GetOverlayImageIndex((BaseNode) nodeObj);
        }

        Color IStructureProvider.GetTextColor(object nodeObj, Color defaultColor)
        {
            return this.GetTextColor((BaseNode) nodeObj, defaultColor);
        }

        string IStructureProvider.GetToolTipText(object nodeObj)
        {
            return this.GetToolTipText((BaseNode) nodeObj);
        }

        bool IStructureProvider.HasChildren(object nodeObj)
        {
            return this.HasChildren((BaseNode) nodeObj);
        }

        bool IStructureProvider.IsLeaf(object nodeObj)
        {
            return this.IsLeaf((BaseNode) nodeObj);
        }

        bool IStructureProvider.Link(IDataObject dataObject, object target, InsertMode mode)
        {
            return this.Link(dataObject, (BaseNode) target, mode);
        }

        bool IStructureProvider.Move(IDataObject dataObject, object target, InsertMode mode)
        {
            return this.Move(dataObject, (BaseNode) target, mode);
        }

        void IStructureProvider.NodeAdded(object nodeObj, PropertyChangedEventHandler propertyChangedEventHandler,
            ListChangedEventHandler listChangedEventHandler)
        {
            this.NodeAdded((BaseNode) nodeObj, propertyChangedEventHandler, listChangedEventHandler);
        }

        void IStructureProvider.NodeRemoved(object nodeObj, PropertyChangedEventHandler propertyChangedEventHandler,
            ListChangedEventHandler listChangedEventHandler)
        {
            this.NodeRemoved((BaseNode) nodeObj, propertyChangedEventHandler, listChangedEventHandler);
        }

        /// <summary>
        /// This use of the ObjectStore is not allowed.
        /// </summary>
        public IObjectStore ObjectStore
        {
            get
            {
                throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "ObjectStore is not supported."));
            }
        }

        void IStructureProvider.OnDoubleClick(object nodeObj)
        {
            this.OnDoubleClick((BaseNode) nodeObj);
        }

        /// <summary>
        /// Processes a RootChanged event.
        /// </summary>
        public virtual void OnRootChanged()
        {
        }

        string IStructureProvider.SetDisplayName(object nodeObj, string value)
        {
            return this.SetDisplayName((BaseNode) nodeObj, value);
        }

        /// <summary>
        /// Indicates if the model implements this EnsureVisible function.
        /// </summary>
        public bool SupportsEnsureVisible
        {
            get
            {
                return false;
            }
        }

        bool IStructureProvider.TryGetNodeObject(object obj, out object nodeObj)
        {
            BaseNode baseNode;
            if (this.TryGetNodeObject(obj, out baseNode))
            {
                nodeObj = baseNode;
                return true;
            }
            nodeObj = null;
            return false;
        }

        #endregion

        #region IStructureView Member

        /// <summary>
        /// Checks whether it is allowed to delete in this structure provider.
        /// </summary>
        /// <returns>True, if it is allowed to delete.</returns>
        public bool CanDelete()
        {
            return false;
        }

        /// <summary>
        /// Deletes as instructed by the user.
        /// </summary>
        public void Delete()
        {
        }

        /// <summary>
        /// Checks whether it is allowed to paste in this structure provider.
        /// </summary>
        /// <returns>True, if it is allowed to paste.</returns>
        public bool CanPaste()
        {
            return false;
        }
        /// <summary>
        /// Pastes as instructed by the user.
        /// </summary>
        public void Paste()
        {
        }

        /// <summary>
        /// Checks whether it is allowed to copy in this structure provider.
        /// </summary>
        /// <returns>True, if it is allowed to copy.</returns>
        public bool CanCopy()
        {
            return false;
        }

        /// <summary>
        /// Copies as instructed by the user.
        /// </summary>
        public void Copy()
        {
        }

        /// <summary>
        /// Checks whether it is allowed to cut in this structure provider.
        /// </summary>
        /// <returns>True, if it is allowed to cut.</returns>
        public bool CanCut()
        {
            return false;
        }

        /// <summary>
        /// Cuts as instructed by the user.
        /// </summary>
        public void Cut()
        {
        }

        /// <summary>
        /// Gets the container, if set (hidden).
        /// </summary>
        [Browsable(false)]
        public override ISite Site
        {
            get
            {
                return base.Site;
            }
            set
            {
                // Initialize runs only on the first non-null site; later site changes do not
                // subscribe to ProjectClosed a second time.
                if (base.Site == null)
                {
                    base.Site = value;
                    if (value != null)
                    {
                        this.Initialize();
                    }
                }
                else
                {
                    base.Site = value;
                }
            }
        }

        #endregion

        #region IDisposable Member

        private bool disposed;

        /// <summary>
        /// Releases all resources used by this class.
        /// </summary>
        /// <param name="disposing">A value indicating whether unmanaged resources should be released.</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Guarded so repeated Dispose calls release the image helper only once.
                if (!this.disposed)
                {
                    if (disposing)
                    {
                        // Only on explicit disposal; from the finalizer the helper may already be
                        // collected.
                        this.dtmImageListHelper.Dispose();
                    }
                    // Set flag to indicate that dispose has been called
                    this.disposed = true;
                }
            }
            finally
            {
                // Call Dispose method of base class
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~FdtStructureProviderBase()
        {
            // Finalizer path: managed members are not touched.
            this.Dispose(false);
        }

#endregion
    }
}
