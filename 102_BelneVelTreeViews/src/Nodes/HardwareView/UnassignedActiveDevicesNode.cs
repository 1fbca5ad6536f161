namespace BelneVel.TreeViews.Nodes.HardwareView
{
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.ObjectStore.Model;
    using Syritia.ObjectStoreUI.StructureProvider;
    using AFApplicationCore;
    using Atoms;
    using Atoms.Device;
    using EditCommands;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Node listing the active devices of a cell that are not assigned to any controller.
    /// </summary>
    internal class UnassignedActiveDevicesNode : LandaliaTreeBaseNode
    {
        /// <summary>
        /// Created on the first read of Object and then kept, so it holds the display name from
        /// that moment.
        /// </summary>
        private StringWrapper obj;

        /// <summary>
        /// The cell's physical objects; Clean sets this to null.
        /// </summary>
        private IDomainObjectList<Atoms.PhysicalObject.IPhysicalObject> physicalObjects;

        /// <summary>
        /// Initializes a new instance of the <see cref="UnassignedActiveDevicesNode"/> class.
        /// </summary>
        /// <param name="cell">the cell</param>
        /// <param name="parentNode">the parent node in the treee</param>
        public UnassignedActiveDevicesNode(ICell cell, NodeObject parentNode)
            : base(cell, parentNode)
        {
            this.AllowDelete = false;
            this.physicalObjects = cell.PhysicalObjects;
            // This handler is empty and stays attached only until Clean. Live updates come from
            // OnPhysicalObjectsListChanged, which is attached only while the node is assigned to a
            // tag.
            this.physicalObjects.ListChanged += this.OnObjectsListChanged;
        }

        /// <summary>
        /// Gets a value indicating whether the node can be renamed.
        /// </summary>
        public override bool AllowRename
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the name of the node.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return Resources.UnassignedActiveDevices;
            }
            set
            {
                // not renameable
            }
        }

        /// <summary>
        /// Gets the image representing the node.
        /// </summary>
        public override object Image
        {
            get
            {
                return Resources.UnassignedActiveDevicesIcon;
            }
        }

        /// <summary>
        /// Gets the image name.
        /// </summary>
        public override string ImageName
        {
            get
            {
                return "Resources.UnassignedActiveDevicesIcon";
            }
        }

        /// <summary>
        /// Gets the object associated with the node.
        /// </summary>
        public override object Object
        {
            get
            {
                if (this.obj == null)
                    this.obj = new StringWrapper(this.DisplayName);

                return this.obj;
            }
        }

        /// <summary>
        /// Gets the tool tip text.
        /// </summary>
        public override string ToolTipText
        {
            get
            {
                return Resources.UnassignedActiveDevicesToolTip;
            }
        }

        /// <summary>
        /// Adds the data object to the parent node, just before this node.
        /// </summary>
        /// <param name="dataObject">the data object to be added</param>
        /// <param name="index">the drop index</param>
        public override void Add(IDataObject dataObject, int index)
        {
            // Drops go to the parent, one position before this node. For example, if this node is
            // child 3 of its parent, the object is added at index 2; if it is child 0, the index
            // is -1. CanAdd uses the same index, so the check and the add agree.
            ParentNode.Add(dataObject, ParentNode.IndexOf(this) - 1);
        }

        /// <summary>
        /// Determines whether a data object can be added as a child to this node.
        /// </summary>
        /// <param name="dataObject">the dataobject to be added</param>
        /// <param name="index">the drop position</param>
        /// <returns>true, if allowed</returns>
        public override bool CanAdd(IDataObject dataObject, int index)
        {
            return ParentNode.CanAdd(dataObject, ParentNode.IndexOf(this) - 1);
        }

        /// <summary>
        /// Determines whether the object can be linked to this node.
        /// </summary>
        /// <param name="dataObject">the data object to be linked</param>
        /// <param name="index">the undex at which to link.</param>
        /// <returns>true, if this object can be linked to this node</returns>
        public override bool CanLink(IDataObject dataObject, int index)
        {
            // Unlike Add and CanAdd, the index is passed on unchanged.
            return this.ParentNode.CanLink(dataObject, index);
        }

        /// <summary>
        /// Determines whether a data object can be moved below this node.
        /// </summary>
        /// <param name="dataObject">the data object to be moved</param>
        /// <param name="index">the drop position</param>
        /// <returns>true, if the data object can be moved</returns>
        public override bool CanMove(IDataObject dataObject, int index)
        {
            return this.ParentNode.CanMove(dataObject, index);
        }

        /// <summary>
        /// Does nothing; this node cannot be deleted.
        /// </summary>
        public override void Delete()
        {
        }

        /// <summary>
        /// Gets a list of types to filter the objects of this node.
        /// </summary>
        /// <param name="parentObject">the parent</param>
        /// <returns>a list with types</returns>
        public override IList<Type> GetFilterList(object parentObject)
        {
            return AddFilters.AllHardware;
        }

        /// <summary>
        /// Moves the specified data object.
        /// </summary>
        /// <param name="dataObject">the object to move</param>
        /// <param name="index">the drop index</param>
        public override void Move(IDataObject dataObject, int index)
        {
            // Moving a device here unassigns it by removing it from its controller's device list.
            // Entries that are not active devices or have no controller are skipped, and null drop
            // data does nothing.
            var dataObjects = Provider.ObjectStore.ClipboardManager.GetDropData(dataObject);
            if (dataObjects == null)
                return;

            foreach (var descriptor in dataObjects)
            {
                var device = Provider.ObjectStore.ClipboardManager.GetObject(descriptor) as IActiveDevice;
                if (device != null && device.Controller != null)
                {
                    IDomainObjectList<IActiveDevice> activeDevices = device.Controller.ActiveDevices;
                    if (activeDevices.Contains(device))
                        activeDevices.Remove(device);
                }
            }
        }

        /// <summary>
        /// Adds an active device to this node
        /// </summary>
        /// <param name="activeDevice">the active device to add</param>
        /// <returns>-2 if the active device can't be added, otherwise the index of its node.</returns>
        internal int AddActiveDevice(IActiveDevice activeDevice)
        {
            // -2 means no node was added or found. If a node for the device already exists, its
            // index is returned, so repeated calls add no duplicate.
            if (activeDevice == null)
                return -2;

            if (!IsActiveDeviceUnassigned(activeDevice))
                return -2;

            for (int i = 0; i < this.Count; i++)
            {
                var node = this.InnerList[i] as NodeObject;
                if (node != null)
                {
                    if (activeDevice.Equals(node.Object))
                        return i;
                }
            }

            // Returns the index of the new node, for example 3 when three nodes were already
            // there.
            return this.InnerList.Add(new ActiveDeviceNode(activeDevice, this));
        }

        /// <summary>
        /// reset all and release event handler
        /// </summary>
        internal override void Clean()
        {
            // Both handlers are removed, and removing one that was never attached has no effect.
            // After this the tag methods must not run, since physicalObjects is null.
            if (this.physicalObjects != null)
            {
                this.physicalObjects.ListChanged -= this.OnObjectsListChanged;
                this.physicalObjects.ListChanged -= this.OnPhysicalObjectsListChanged;
            }
            this.physicalObjects = null;
            base.Clean();
        }

        /// <summary>
        /// Called when the node is assigned to a tag.
        /// </summary>
        protected override void OnAssignedToTag()
        {
            //// called when added to tag
            base.OnAssignedToTag();
            // Live updates run only while the node is assigned to a tag; OnUnassignedFromTag
            // removes this handler again.
            this.physicalObjects.ListChanged += this.OnPhysicalObjectsListChanged;
        }

        /// <summary>
        /// Called when the node is unassigned from a tag.
        /// </summary>
        protected override void OnUnassignedFromTag()
        {
            //// called when removed from tag
            base.OnUnassignedFromTag();
            this.physicalObjects.ListChanged -= this.OnPhysicalObjectsListChanged;
        }

        /// <summary>
        /// Updates the inner list.
        /// </summary>
        protected override void UpdateInnerList()
        {
            // Rebuilt from scratch in the order of the physical objects. Objects that are not
            // active devices, and devices already assigned, get no node.
            this.InnerList.Clear();
            foreach (var obj in this.physicalObjects)
            {
                var node = GetListItemNode(obj);
                if (node != null)
                    this.InnerList.Add(node);
            }
        }

        /// <summary>
        /// Gets the node for the specified physical object.
        /// </summary>
        /// <param name="originalObject">The physical object.</param>
        /// <returns>The node.</returns>
        private NodeObject GetListItemNode(IDomainObject originalObject)
        {
            var activeDevice = originalObject as IActiveDevice;
            if (activeDevice == null || !IsActiveDeviceUnassigned(activeDevice))
                return null;

            return new ActiveDeviceNode(activeDevice, this);
        }

        /// <summary>
        /// Check if an active device ist assigned to a controller network.
        /// </summary>
        /// <param name="activeDevice">the active device</param>
        /// <returns>false if assigned</returns>
        private bool IsActiveDeviceUnassigned(IActiveDevice activeDevice)
        {
            // Only controllers of the device's parent cell are checked, so a device whose parent
            // is not a cell counts as unassigned. The cost grows with the number of controllers
            // times their device counts.
            ICell cell = activeDevice.Parent as ICell;
            if (cell != null)
            {
                foreach (var deviceController in cell.DeviceControllers)
                {
                    if (deviceController.ActiveDevices.Contains(activeDevice))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Handles changes of the object list.
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="e">the event arguments</param>
        private void OnObjectsListChanged(object sender, ListChangedEventArgs e)
        {
            // Intentionally empty.
        }

        /// <summary>
        /// Handles changes of the physical objects list.
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="e">the event arguments</param>
        private void OnPhysicalObjectsListChanged(object sender, ListChangedEventArgs e)
        {
            // For change types not listed below, the physical list's index is passed on unchanged.
            int index = e.NewIndex;
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                case ListChangedType.ItemChanged:
                case ListChangedType.ItemMoved:
                    // The index becomes the node's position in this node, not in the physical
                    // list. For example, the object at physical index 5 may be child 1 here.
                    index = AddActiveDevice(this.physicalObjects[e.NewIndex] as IActiveDevice);
                    break;
                case ListChangedType.ItemDeleted:
                // Positions of removed items cannot be mapped to child nodes, so the whole node is
                // rebuilt.
                case ListChangedType.Reset:
                    this.RefreshNode();
                    return;
            }
            // -2 means the change has no node here, so no event is raised.
            if (index != -2)
            {
                // OldIndex still refers to the physical list.
                base.OnListChanged(this, new ListChangedEventArgs(e.ListChangedType, index, e.OldIndex));
            }
        }
    }
}
