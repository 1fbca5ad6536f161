/*
 * Shows one domain object list as child nodes of a tree node and keeps those children in step with
 * the list. UpdateInnerList rebuilds the children in order: optional pre nodes, one node per list
 * item from GetListItemNode, then optional post nodes. It stores the pre-node count in
 * ListNodesOffset so list positions and child positions can be converted. While the node is
 * assigned to a tag, OnDomainObjectsListChanged maps each list change onto the children, and falls
 * back to a full rebuild when a position cannot be mapped. Drag and drop goes through CanMove and
 * Move, which apply the same offset before touching the list, and subclasses change behaviour
 * through the virtual hooks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.CoreUtil.Logging;
using Syritia.UIFramework;

namespace BelneVel.TreeViews.Nodes
{
    /// <summary>
    /// Generic tree node for one individual domain object list
    /// </summary>
	internal class DomainObjectsListNode : LandaliaTreeBaseNode
	{
        /// <summary>
        /// Independent nodes must be created if a list needs to be splitted or pre/post fixed
        /// </summary>
        protected readonly bool IsIndependentParent;
		#region fields
		/// <summary>
		/// Used only when IsIndependentParent is set, together with toolTip.
		/// </summary>
		private readonly string displayName;
		/// <summary>
		/// Holds only the list's interface type; GetFilterList hands out this same instance on
		/// every call.
		/// </summary>
		private readonly List<Type> filterList;
		private readonly string toolTip;
		#endregion

		#region constructor
		public DomainObjectsListNode(IDomainObject domainObject,
			NodeObject parentNode, IDomainObjectList domainObjectsList) :
				this(domainObject, parentNode, domainObjectsList, null, null)
		{
		}
				
		public DomainObjectsListNode(IDomainObject domainObject,
			NodeObject parentNode, IDomainObjectList domainObjectsList, 
            string displayName, string toolTip) : base(domainObject, parentNode)
		{
		    DomainObjectsList = domainObjectsList;
		    // A handler that does nothing is attached here; Clean detaches it together with the
		    // real handler that OnAssignedToTag adds.
		    DomainObjectsList.ListChanged += OnDummyDomainObjectsListChanged;
			this.displayName = displayName;
			this.toolTip = toolTip;
			// A non-empty display name makes the node an independent parent: it then shows that
			// name, the given tooltip and a folder icon, and it cannot be renamed.
			IsIndependentParent = !string.IsNullOrEmpty(displayName);

			// prepare the node type list
			filterList = new List<Type>();
            filterList.Add(domainObjectsList.InterfaceType);
		}
		#endregion

		#region node methods

        public override bool AllowRename
        {
            get
            {
                return (!(IsIndependentParent) && base.AllowRename);
            }
        }

        public override string DisplayName
        {
            get
            {
                if (IsIndependentParent)
                {
                    return displayName;
                }
                return base.DisplayName;
            }
        }

        public override object Image
        {
            get
            {
                if (IsIndependentParent)
                {
                    return Resources.TreeFolderIcon;
                }
                return base.Image;
            }
        }

        public override string ImageName
        {
            get
            {
                if (IsIndependentParent)
                {
                    return "Resources.TreeFolderIcon";
                }
                return base.ImageName;
            }
        }

        public override string ToolTipText
        {
            get
            {
                if (IsIndependentParent)
                {
                    return toolTip;
                }
                return base.ToolTipText;
            }
        }

        /// <summary>
        /// DomainObjectsList of Parent-Object
        /// </summary>
        protected IDomainObjectList DomainObjectsList { get; private set; }

	    /// <summary>
	    /// When true, an added, moved or changed item expands this node and becomes the selected
	    /// object once the change has been applied to the children.
	    /// </summary>
	    protected virtual bool FollowListSelection
	    {
	        get { return true; }
	    }

	    /// <summary>
	    /// Set when GetListItemNode returns null for an item; while set, child positions no longer
	    /// match list positions and every list change is handled as a reset.
	    /// </summary>
	    protected bool HasSkippedElements { get; set; }

	    /// <summary>
	    /// Number of children placed before the first list item, set by UpdateInnerList; child
	    /// index = list index + ListNodesOffset, so with 2 pre nodes list item 0 is child 2.
	    /// </summary>
	    protected int ListNodesOffset { get; set; }

	    /// <summary>
	    /// A drop is accepted if it can be moved into this list or if the base node accepts it; Add
	    /// follows the same order and prefers Move.
	    /// </summary>
	    public override bool CanAdd(IDataObject dataObject, int index)
        {
            return this.CanMove(dataObject, index) || base.CanAdd(dataObject, index);
        }

	    public override void Add(IDataObject dataObject, int index)
	    {
	        if (this.CanMove(dataObject, index))
	        {
	            this.Move(dataObject, index);
	        }
	        else
	        {
	            base.Add(dataObject, index);
	        }
	    }

		/// <summary>
		/// Every dropped object must resolve to a domain object that MoveAllowed accepts, and one
		/// failure rejects the whole drop. The index is a child position: positive values lose the
		/// pre-node offset, while 0 and negative values pass unchanged.
		/// </summary>
		public override bool CanMove(IDataObject dataObject, int index)
		{
		    if (index > 0)
		    {
                index = index - this.ListNodesOffset;
		    }

            var od = this.Provider.ObjectStore.ClipboardManager.GetDropData(dataObject);
		    
			// Data with no drop descriptors cannot be moved.
			if (od == null)
			{
				return false;
			}

		    foreach (var objectDescriptor in od)
			{
                var domainObject = this.Provider.ObjectStore.ClipboardManager.GetObject(objectDescriptor) as IDomainObject;
			    if (domainObject == null || !this.MoveAllowed(domainObject, index))
			    {
			        return false;
			    }
			}

			return true;
		}

		public override IList<Type> GetFilterList(object parentObject)
		{
			return this.filterList;
		}

		public override void Move(IDataObject dataObject, int index)
		{
		    // Rechecks the drop, so Move does nothing for data that CanMove rejects.
		    if (!this.CanMove(dataObject, index))
		    {
		        return;
		    }

            var od = this.Provider.ObjectStore.ClipboardManager.GetDropData(dataObject);

            if (index > 0)
            {
                index = index - this.ListNodesOffset;
            }
		    
            foreach (var objectDescriptor in od)
            {
                var domainObject = this.Provider.ObjectStore.ClipboardManager.GetObject(objectDescriptor) as IDomainObject;
                if (domainObject != null)
                {
                    // An object whose type does not fit the list first goes through
                    // GetDomainObjectToMove, which by default returns it unchanged. The result is
                    // appended when the index is negative or past the end, and inserted otherwise.
                    if (!this.DomainObjectsList.InterfaceType.IsAssignableFrom(domainObject.InterfaceType))
                    {
                        domainObject = this.GetDomainObjectToMove(domainObject, this.DomainObjectsList.InterfaceType);
                        if (domainObject != null)
                        {
                            if (index < 0 || index >= this.DomainObjectsList.Count)
                            {
                                this.DomainObjectsList.Add(domainObject);
                            }
                            else
                            {
                                this.DomainObjectsList.Insert(index, domainObject);
                            }
                        }
                    }
                    else
                    {
                        // Objects whose parent name contains this marker text are appended rather
                        // than moved. All others are moved to the converted index, through the
                        // domain object manager for reference lists and through the list itself
                        // otherwise.
                        if (!domainObject.Parent.Name.Contains("clpcat"))
                        {
                            if (this.DomainObjectsList.Relation == RelationTypes.Reference)
                            {
                                this.Provider.ObjectStore.DomainObjectManager.Move(domainObject, this.DomainObjectsList, index);
                            }
                            else
                            {
                                this.DomainObjectsList.Move(domainObject, this.DomainObjectsList, index);
                            }
                        }
                        else
                        {
                            this.DomainObjectsList.Add(domainObject);
                        }
                    }
                }
            }
		}

        /// <summary>
        /// Detaches both list handlers before the list reference is dropped; after this the node no
        /// longer holds the list.
        /// </summary>
        internal override void Clean()
		{
			if(DomainObjectsList != null)
			{
                DomainObjectsList.ListChanged -= OnDummyDomainObjectsListChanged;
                DomainObjectsList.ListChanged -= OnDomainObjectsListChanged;
			}
            this.DomainObjectsList = null;
            base.Clean();
		}

        /// <summary>
        /// Use this to add nodes at the end of the generated list
        /// </summary>
        protected virtual void AddPredefinedPostNodes()
		{
		}

        /// <summary>
        /// Use this to add nodes at the start of the generated list
        /// </summary>
        protected virtual void AddPredefinedPreNodes()
		{
		}

        /// <summary>
        /// Use this to get the domain object which will be moved to the domain list of the given type
        /// </summary>
        /// <param name="originalObject"></param>
        /// <param name="neededType"></param>
        /// <returns></returns>
		protected virtual IDomainObject GetDomainObjectToMove(
			IDomainObject originalObject, Type neededType)
		{
			return originalObject;
		}

        /// <summary>
        /// Returns item node index of item.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="index"></param>
        protected int GetIndexOfDomainListItemInChildrenList(object sender, int index, ListChangedEventArgs e)
		{
		    // Converts a list position reported by sender into a child position; -1 means the
		    // position lies outside the list or no child holds that item.
		    var dl = sender as IDomainObjectList;
		    if (dl == null || index < 0 || dl.Count <= index)
		    {
                return -1;
		    }

		    // A deleted item no longer exists in the list and a moved item is already at its new
		    // position, so their child indexes are computed from the offset instead of searched for.
		    if (e.ListChangedType == ListChangedType.ItemDeleted || e.ListChangedType == ListChangedType.ItemMoved)
			{
				return index + ListNodesOffset;
			}

		    // For other change types, looks up the child whose object is the list item, so the
		    // result is that node's actual child position.
		    for (int i = 0; i < Children.Count; i++) 
		    {
		        var no = Children[i] as NodeObject;
		        if (no != null && no.Object == dl[index])
		        {
		            return i;
		        }
		    }
		    return -1;
		}

        /// <summary>
        /// Returns the user interface node for an item of domain list
        /// by default it returns its parents node object to get all functionality that derives out of it.
        /// If you overwrite this method you have to take care of returning a NodeObject which will not 
        /// be displayed if it has filled in another entry of this list.
        /// </summary>
        /// <param name="originalObject"></param>
		protected virtual NodeObject GetListItemNode(IDomainObject originalObject)
		{
			return new LandaliaTreeBaseNode(originalObject, this);
		}

	    protected virtual bool MoveAllowed(IDomainObject domainObject, int index)
	    {
	        return true;
	    }

        protected override void OnAssignedToTag()
        {
            base.OnAssignedToTag();

            if(DomainObjectsList != null)
            {
                // The real change handler stays attached only while the node is assigned to a tag;
                // OnUnassignedFromTag detaches it.
                DomainObjectsList.ListChanged += OnDomainObjectsListChanged;
            }
        }

        /// <summary>
        /// Event listener which will be called automatically from objects implementing IList
        /// with the method void ListChanged.
        /// </summary>
        protected virtual void OnDomainObjectsListChanged(object sender, ListChangedEventArgs e)
		{
		    // Errors are logged and then rethrown to the list that raised the event.
		    try
		    {
                if (!this.HasSkippedElements)
                {
                    // index correction
                    if (e.ListChangedType != ListChangedType.Reset)
                    {
                        // Consider HasSkippedElements, otherwise index could be
                        // out of bounds
                        var newIndex = this.GetIndexOfDomainListItemInChildrenList(sender, e.NewIndex, e);
                        var oldIndex = this.GetIndexOfDomainListItemInChildrenList(sender, e.OldIndex, e);
                        // Positions are rewritten from list positions to child positions, and a
                        // new position that cannot be found turns the change into a reset.
                        // Example: deleting the last of 3 items reports NewIndex 2, but the list
                        // now has 2 items, so the lookup returns -1 and all children are rebuilt.
                        e = new ListChangedEventArgs(newIndex == -1 ? ListChangedType.Reset : e.ListChangedType, newIndex, oldIndex);
                    }
                }
                else
                {
                    // Once an item has been skipped, any change rebuilds the children.
                    e = new ListChangedEventArgs(ListChangedType.Reset, -1);
                }

                object changedObject = null;

                switch (e.ListChangedType)
                {
                    case ListChangedType.ItemAdded:
                        // The item is read from list position NewIndex minus the offset and
                        // inserted at child position NewIndex.
                        changedObject = this.AddListItem(this.DomainObjectsList[e.NewIndex - this.ListNodesOffset], e.NewIndex);
                        break;
                    case ListChangedType.ItemDeleted:
                        this.InnerList.RemoveAt(e.NewIndex);
                        break;
                    case ListChangedType.ItemMoved:
                        // A move to the same position leaves the children unchanged and selects
                        // nothing.
                        if (e.OldIndex != e.NewIndex)
                        {
                            object node = this.InnerList[e.OldIndex];
                            this.InnerList.Remove(node);
                            this.InnerList.Insert(e.NewIndex, node);
                            changedObject = this.InnerList[e.NewIndex];
                        }
                        break;
                    case ListChangedType.ItemChanged:
                        changedObject = this.InnerList[e.NewIndex];
                        break;
                    case ListChangedType.Reset:
                        this.UpdateInnerList();
                        break;
                }
                 
                // Listeners receive the rewritten arguments, after the children already reflect
                // the change.
                base.OnListChanged(this, e);

                // changedObject may be a child node or a domain object; a node is unwrapped to its
                // object before it is selected.
                if (changedObject != null && this.FollowListSelection)
                {
                    var no = changedObject as NodeObject;
                    if (no != null)
                    {
                        changedObject = no.Object;
                    }
                    
                    this.Expand();
                    this.Provider.UIFramework.SelectedObject = new SelectionObject(changedObject);
                }
		    }
		    catch (Exception exception)
		    {
		        DebugLogger.WriteError(exception);
		        throw;
		    }
	    }

        protected override void OnUnassignedFromTag()
        {
            base.OnUnassignedFromTag();

            if (DomainObjectsList != null)
            {
                DomainObjectsList.ListChanged -= OnDomainObjectsListChanged;
            }

            // Resetting the offset to 0 keeps a later change from using a stale pre-node count.
            this.ListNodesOffset = 0;
        }

        protected override void UpdateInnerList()
        {

            // The skip flag is cleared first; AddListItem sets it again if any item is skipped
            // during this rebuild.
            this.HasSkippedElements = false;
            this.InnerList.Clear();
            this.AddPredefinedPreNodes();
		    // Read after the pre nodes are added and before any list item, so it counts only the
		    // pre nodes.
		    this.ListNodesOffset = this.Count;

            foreach (IDomainObject domainObject in this.DomainObjectsList)
            {
                // Passing -1 appends each item in list order.
                this.AddListItem(domainObject, -1);
            }
            
            this.AddPredefinedPostNodes();
        }

        private static void OnDummyDomainObjectsListChanged(object sender, ListChangedEventArgs e)
		{
		}

        /// <summary>
        /// Returns the created node's object, or null when GetListItemNode declines the item, which
        /// marks the node as having skipped elements. An index outside the current children appends
        /// the node.
        /// </summary>
        private object AddListItem(IDomainObject domainObject, int index)
        {
            NodeObject node = this.GetListItemNode(domainObject);
            if (node == null)
            {
                this.HasSkippedElements = true;
                return null;
            }

            if (index < 0 || index >= this.InnerList.Count)
            {
                this.InnerList.Add(node);
            }
            else
            {
                this.InnerList.Insert(index, node);
            }

            return node.Object;
        }
        #endregion
    }
}
