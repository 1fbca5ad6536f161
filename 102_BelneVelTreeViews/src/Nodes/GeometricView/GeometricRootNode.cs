using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.TreeViews.EditCommands;
using BelneVel.TreeViews.StructureProviders;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace BelneVel.TreeViews.Nodes.GeometricView
{
    /// <summary>
    /// Node to display the geometric tree similar to the topview.
    /// </summary>
    internal class GeometricRootNode : LandaliaTreeBaseRootNode
    {
        /// <summary>Contains all <see cref="IPhysicalObject"/> of the current cell.</summary>
        private IDomainObjectList<IPhysicalObject> physicalObjects;

        /// <summary>Initializes a new instance of the <see cref="GeometricRootNode"/> class.</summary>
        /// <param name="structureProvider">The instance of the current structure provider.</param>
        /// <param name="project">The parent project.</param>
        public GeometricRootNode(IStructureProvider structureProvider, IProject project)
            : base(structureProvider, project)
        {
        }

        /// <inheritdoc />
        public override bool AllowRename
        {
            get { return false; }
        }

        /// <inheritdoc />
        public override string DisplayName
        {
            get
            {
                if (this.Cell != null)
                {
                    // With a cell loaded, the title is prefixed with the cell's world.
                    return string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", this.Cell.World, Resources.GeometricViewName);
                }

                return Resources.GeometricViewName;
            }
        }

        /// <summary>Gets the physicalObjects for this node.</summary>
        public IDomainObjectList<IPhysicalObject> PhysicalObjects
        {
            get
            {
                // The list is taken lazily from the cell and cached; Clean drops the cache and its
                // handler so a new cell is picked up.
                if (this.physicalObjects == null && this.Cell != null)
                {
                    this.physicalObjects = this.Cell.PhysicalObjects;
                }

                return this.physicalObjects;
            }
        }

        /// <inheritdoc />
        public override string ToolTipText
        {
            get { return Resources.GeometricRootNodeToolTip; }
        }

        /// <summary>Gets the provider of this node.</summary>
        private new GeometricViewProvider Provider
        {
            get { return base.Provider as GeometricViewProvider; }
        }

        /// <inheritdoc />
        public override IList<System.Type> GetFilterList(object parentObject)
        {
            return AddFilters.PhysicalObjects;
        }

        /// <inheritdoc />
        public override bool CanAdd(IDataObject dataObject, int index)
        {
            foreach (var descriptor in this.Provider.ObjectStore.ClipboardManager.GetDropData(dataObject))
            {
                var newParent = this.Provider.ObjectStore.ClipboardManager.GetObject(descriptor) as IPhysicalObject;
                if (newParent == null)
                {
                    // Any dropped item that is not a physical object makes the whole drop invalid;
                    // an empty drop is accepted.
                    return false;
                }
            }

            return true;
        }        

        /// <inheritdoc />
        public override bool CanMove(IDataObject dataObject, int index)
        {
            foreach (var descriptor in this.Provider.ObjectStore.ClipboardManager.GetDropData(dataObject))
            {
                var droppedNode = this.Provider.GetNodeObject(this.Provider.ObjectStore.ClipboardManager.GetObject(descriptor));
                // Objects already at the top level are refused, since moving them to the root
                // would change nothing.
                if (droppedNode != null && this.Children.Contains(droppedNode))
                {
                    return false;
                }
            }

            return true;
        }

        /// <inheritdoc />
        public override void Add(IDataObject dataObject, int index)
        {
            base.Add(dataObject, index);
            // A null target frame tells the provider to place the objects at cell level.
            this.Provider.MoveOrAddPhysicalObjects(null, dataObject, index);
        }

        /// <inheritdoc />
        public override void Move(IDataObject dataObject, int index)
        {
            base.Move(dataObject, index);
            this.Provider.MoveOrAddPhysicalObjects(null, dataObject, index);
        }

        /// <inheritdoc />
        internal override void Clean()
        {
            if (this.physicalObjects != null)
            {
                this.physicalObjects.ListChanged -= this.OnPhysicalObjectsListChanged;
                this.physicalObjects = null;
            }

            base.Clean();
        }

        /// <inheritdoc />
        protected override void AnnounceCell(ICell cell)
        {
            base.AnnounceCell(cell);
            // The handler is attached after the base has set the cell, because PhysicalObjects
            // reads the cell to fetch the list.
            this.PhysicalObjects.ListChanged += this.OnPhysicalObjectsListChanged;
        }

        /// <inheritdoc />
        protected override void OnUnassignedFromTag()
        {
            base.OnUnassignedFromTag();

            if (this.PhysicalObjects != null)
            {
                this.PhysicalObjects.ListChanged -= this.OnPhysicalObjectsListChanged;
            }
        }

        /// <summary>Evaluates all physical objects to fill the inner list.</summary>
        protected override void UpdateInnerList()
        {
            this.InnerList.Clear();

            foreach (var physicalObject in this.PhysicalObjects)
            {
                var kinematicMachine = physicalObject as IKinematicMachine;
                // Machines whose controller is out of date are left out of the tree.
                if (kinematicMachine == null || kinematicMachine.Controller == null || !kinematicMachine.Controller.IsOutOfDate)
                {
                    this.AddPhsyicalObjectNode(physicalObject);                    
                }
            }
        }

        /// <summary>Adds a <see cref="PhysicalObjectNode"/> with the given physical object as
        /// underlaying <see cref="DomainObject"/> and returns the index of the added item.</summary>
        /// <param name="physicalObject">The physical object.</param>
        /// <returns>The index of the new <see cref="PhysicalObjectNode"/>.</returns>
        private int AddPhsyicalObjectNode(IPhysicalObject physicalObject)
        {
            try
            {
                if (physicalObject.GeometricStates.Count == 0)
                {
                    // Inconsistent/ error in data model.
                }
            }
            catch (Exception)
            {
                // Inconsistent / error in data model
            }
            // Only the state with no parent frame makes an object a root entry; objects hanging on
            // a frame appear under that frame instead, and -1 means nothing was added.
            foreach (var state in physicalObject.GeometricStates)
            {
                if (state.ParentFrame == null)
                {
                    return this.InnerList.Add(new PhysicalObjectNode(state, this));
                }
            }

            return -1;
        }

        /// <summary>Event is triggered, when an item of the <see cref="PhysicalObjects"/> list changed.</summary>
        /// <param name="sender">The object that initiated the event.</param>
        /// <param name="e">The information for the event.</param>
        private void OnPhysicalObjectsListChanged(object sender, ListChangedEventArgs e)
        {
            int result;

            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    result = this.AddPhsyicalObjectNode(this.PhysicalObjects[e.NewIndex]);
                    // A listener is notified only if the new object actually became a root node.
                    if (result != -1)
                    {
                        this.OnListChanged(this, new ListChangedEventArgs(ListChangedType.ItemAdded, result));
                    }

                    break;
            }
        }
    }
}
