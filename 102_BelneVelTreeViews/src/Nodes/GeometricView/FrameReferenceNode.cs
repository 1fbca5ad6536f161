using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using BelneVel.TreeViews.EditCommands;
using BelneVel.TreeViews.StructureProviders;
using BelneVel.WorkVisualCommonUI.PropertyGrid.Wrapper;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace BelneVel.TreeViews.Nodes.GeometricView
{
    /// <summary> Description of TreeNode in Topview used to represent a base</summary>
    internal class FrameReferenceNode : LandaliaTreeBaseNode
    {
        /// <summary>Template string for returning the name of the parent machine.</summary>
        private const string formatterString = " ({0})";

        /// <summary>Instance of the ToolBaseMangement to use.</summary>
        private readonly IToolBaseManagement toolBaseManagement;

        /// <summary>Initializes a new instance of the <see cref="FrameReferenceNode"/> class.</summary>
        /// <param name="frameReference">The reference for the base frame.</param>
        /// <param name="parent">Parent NodeObject.</param>
        /// <param name="toolBaseManagement">The instance to use.</param>
        internal FrameReferenceNode(IDomainObject frameReference, NodeObject parent, IToolBaseManagement toolBaseManagement)
            : base(frameReference, parent)
        {
            this.toolBaseManagement = toolBaseManagement;
        }

        /// <inheritdoc />
        public override string DisplayName
        {
            get
            {
                if (this.Object.GeometricFrame != null)
                {
                    // The frame's name is preferred whenever a geometric frame is attached,
                    // matching the name the setter writes to both objects.
                    return this.Object.GeometricFrame.DefaultName();
                }

                return this.Object.DefaultName();
            }

            set
            {
                // The same name is written to the reference and its frame so the two stay
                // consistent, but only when it passes the 1 to 24 character validation.
                if (KrlStringValidation.ValidateAndShowMessageBox(this.Object.GetType(), value, 1, 24))
                {
                    this.Object.SetDefaultName(value);

                    if (this.Object.GeometricFrame != null)
                    {
                        this.Object.GeometricFrame.SetDefaultName(value);
                    }
                }
            }
        }

        /// <inheritdoc />
        public override string EditableDisplayName
        {
            get
            {
                var currentDisplayName = this.Object.DefaultName();
                if (this.Object.GeometricFrame != null)
                {
                    currentDisplayName = this.Object.GeometricFrame.DefaultName();
                }

                return currentDisplayName;
            }
        }

        /// <inheritdoc />
        public override object Image
        {
            get
            {
                if (this.Object.GeometricFrame == null)
                {
                    return DefaultImageAttribute.GetValue(this.Object);
                }
                else
                {
                    // When the frame belongs to a different physical object than the reference,
                    // the reference's own icon is used; only a frame on the same object shows the
                    // frame icon.
                    if (this.Object.PhysicalObject != this.Object.GeometricFrame.PhysicalObject)
                    {
                        return DefaultImageAttribute.GetValue(this.Object);
                    }
                    else
                    {
                        return DefaultImageAttribute.GetValue(this.Object.GeometricFrame);
                    }
                }
            }
        }

        /// <inheritdoc />
        public override string ImageName
        {
            get
            {
                if (this.Object.GeometricFrame == null)
                {
                    return DefaultImageAttribute.GetName(this.Object);
                }
                else
                {
                    if (this.Object.PhysicalObject != this.Object.GeometricFrame.PhysicalObject)
                    {
                        return DefaultImageAttribute.GetName(this.Object);
                    }
                    else
                    {
                        return DefaultImageAttribute.GetName(this.Object.GeometricFrame);
                    }
                }
            }
        }

        /// <inheritdoc />
        public override string ToolTipText
        {
            get
            {
                return string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", Resources.GeometricFrame, this.DisplayName);
            }
        }

        /// <summary>Gets the IFrameReference the node belongs to.</summary>
        private new IFrameReference Object
        {
            get
            {
                return base.Object as IFrameReference;
            }
        }

        /// <summary>Gets the provider for this node. </summary>
        private new GeometricViewProvider Provider
        {
            get { return base.Provider as GeometricViewProvider; }
        }

        /// <inheritdoc />
        public override void Add(IDataObject dataObject, int index)
        {
            if (this.CanAdd(dataObject, index))
            {
                this.AddOrMovePhysicalObjects(dataObject, index);
            }
        }

        /// <inheritdoc />
        public override bool CanDelete()
        {
            // cannot delete flange base
            return !this.toolBaseManagement.IsFlangeBase(this.Object.GeometricFrame);
        }

        /// <inheritdoc />
        public override bool CanAdd(IDataObject dataObject, int index)
        {
            // A kinematic machine reference on the clipboard is accepted in addition to whatever
            // the base rules allow.
            return dataObject.GetDataPresent("BelneVel.KinematicMachineReference") || base.CanAdd(dataObject, index);
        }

        /// <inheritdoc />
        public override bool CanMove(IDataObject dataObject, int index)
        {
            var physicalObjects = this.Provider.GetClipboardData<IPhysicalObject>(dataObject).ToList();
            if (!physicalObjects.Any())
            {
                return false;
            }

            foreach (var physicalObject in physicalObjects)
            {
                // Do not allow moving to the same parent or children
                if (physicalObject.GeometricStates[0].ParentFrame == this.Object || this.Object.PhysicalObject == physicalObject)
                {
                    return false;
                }

                // Every object must also be acceptable for the robot owning this frame.
                if (!this.CanMovePhyiscalObjectOnRobot(physicalObject))
                {
                    return false;
                }
            }

            return true;
        }

        /// <inheritdoc />
        public override IList<System.Type> GetFilterList(object parentObject)
        {
            return AddFilters.PhysicalObjects;
        }

        /// <inheritdoc />
        public override void Move(IDataObject dataObject, int index)
        {
            // Given @drop is not a physical object, the given physical objects can't be added.
            if (!this.CanMove(dataObject, index))
            {
                return;
            }

            this.AddOrMovePhysicalObjects(dataObject, index);
        }

        /// <summary>
        /// Adds or moves the given physical objects to this frames physical object.
        /// </summary>
        /// <param name="dataObject">The data to get obejcts from the clipboard.</param>
        /// <param name="index">The index is real only needed for a reference pin.</param>
        private void AddOrMovePhysicalObjects(IDataObject dataObject, int index)
        {
            bool nodesChanged = false;
            // The provider does the reparenting; afterwards the tool TCPs of each moved object are
            // registered as robot tools.
            var physicalObjects = this.Provider.MoveOrAddPhysicalObjects(this.Object, dataObject, index);
            foreach (var referencedObject in physicalObjects)
            {
                // The or-assignment keeps going through every object so all tools are created, not
                // just until the first change.
                nodesChanged |= this.AddTcpReference(referencedObject);
            }

            if (nodesChanged)
            {
                // A refresh from the root is needed because new tools show up under the robot's
                // tool folder, elsewhere in the tree.
                this.Provider.RootNode.RefreshNode(true);
            }
        }

        /// <summary>
        /// Gets the parents name of the frames physical object. If the physical object is the same
        /// as the reference, the default name should be printed, For a kinematic node the parent in
        /// Root-Parent-Physical set, in other cases the physical object should
        /// be the parent.
        /// </summary>
        /// <param name="frameReference">The frame reference to evaluate.</param>
        /// <param name="node">Corresponding reference tree node.</param>
        /// <returns>Name of the physical object if the given one is not a reference.</returns>
        internal static string GetFrameParentName(IFrameReference frameReference, NodeObject node)
        {
            if (frameReference.GeometricFrame == null || frameReference.GeometricFrame.PhysicalObject == null)
            {
                return string.Empty;
            }

            var physicalObject = frameReference.GeometricFrame.PhysicalObject;
            // A frame on the same object as its reference needs no owner suffix, so an empty
            // string is returned.
            if (physicalObject == frameReference.PhysicalObject)
            {
                return string.Empty;
            }

            var kinematicNode = physicalObject as IKinematicNode;
            if (kinematicNode != null && kinematicNode.KinematicMachine != null)
            {
                // Frames on a kinematic node are labelled with the machine name, e.g. " (Robot1)",
                // rather than the individual link.
                return string.Format(formatterString, kinematicNode.KinematicMachine.DefaultName());
            }

            return string.Format(formatterString, physicalObject.DefaultName());
        }

        /// <inheritdoc />
        protected override void OnAssignedToTag()
        {
            base.OnAssignedToTag();
            if (this.Object.GeometricFrame != null)
            {
                // Other frames
                this.Object.GeometricFrame.PropertyChanged += this.OnObjectPropertyChanged;
                if (this.Object.GeometricFrame.PhysicalObject != null)
                {
                    this.Object.GeometricFrame.PhysicalObject.PropertyChanged += this.OnObjectPropertyChanged;
                }

                if (this.Object.GeometricFrame.PhysicalObject is IKinematicNode
                    && (this.Object.GeometricFrame.PhysicalObject as IKinematicNode).KinematicMachine != null)
                {
                    (this.Object.GeometricFrame.PhysicalObject as IKinematicNode).KinematicMachine.PropertyChanged
                        += this.OnObjectPropertyChanged;
                }
            }
        }

        /// <inheritdoc />
        protected override void OnUnassignedFromTag()
        {
            base.OnUnassignedFromTag();
            if (this.Object.GeometricFrame != null)
            {
                // Other frames
                this.Object.GeometricFrame.PropertyChanged -= this.OnObjectPropertyChanged;
                if (this.Object.GeometricFrame.PhysicalObject != null)
                {
                    this.Object.GeometricFrame.PhysicalObject.PropertyChanged -= this.OnObjectPropertyChanged;
                }

                if (this.Object.GeometricFrame.PhysicalObject is IKinematicNode
                    && (this.Object.GeometricFrame.PhysicalObject as IKinematicNode).KinematicMachine != null)
                {
                    (this.Object.GeometricFrame.PhysicalObject as IKinematicNode).KinematicMachine.PropertyChanged
                        -= this.OnObjectPropertyChanged;
                }
            }
        }

        /// <summary>Evaluates all customers and adds those of type <see cref="IGeometricState"/> to the inner <see cref="NodeObject"/> list.</summary>
        protected override void UpdateInnerList()
        {
            this.InnerList.Clear();

            foreach (var r in this.Object.GetCustomers(typeof(IGeometricState)))
            {
                var customer = r as IGeometricState;
                if (customer == null)
                {
                    CoreUtil.Logging.DebugLogger.WriteError(r.Name + " was not an IGeometricState", 0);
                    continue;
                }

                // Only objects placed directly in the cell are listed here, so objects nested
                // deeper are not shown twice.
                if (customer.PhysicalObject.Parent is ICell)
                {
                    this.InnerList.Add(new PhysicalObjectNode(customer, this));
                }
            }
        }

        /// <summary>Adds all <see cref="ITcpReference"/> without children of the given. </summary>
        /// <param name="physicalObject">Contains the physical object to check.</param>
        /// <returns>True, if a Tcp should be added, otherwise false.</returns>
        private bool AddTcpReference(IPhysicalObject physicalObject)
        {
            var frame = this.Object;
            if (frame == null)
            {
                return false;
            }

            var node = frame.PhysicalObject as IKinematicNode;
            // Tools are created only when the frame sits on a link of a robot; other targets add
            // no tools.
            if (node == null || node.KinematicMachine == null || !node.KinematicMachine.IsRobot)
            {
                return false;
            }

            var toolGeometricTcpsChanged = false;

            foreach (var tcp in physicalObject.ToolsTcp)
            {
                // A non-null result from CreateTool counts as a change that requires a tree
                // refresh.
                toolGeometricTcpsChanged |= this.toolBaseManagement.CreateTool(node.KinematicMachine, tcp, -1) != null;
            }

            return toolGeometricTcpsChanged;
        }

        /// <summary>
        /// Checks, if robot tools and bases can be accepted by a robot.
        /// </summary>
        /// <param name="physicalObject">The physical object that shall (not) be added.</param>
        /// <returns>True, if the given physical object can be moved, if it is a kinematic machine, false otherwise. </returns>
        private bool CanMovePhyiscalObjectOnRobot(IPhysicalObject physicalObject)
        {
            var leftPhysicalObject = physicalObject as IKinematicMachine;
            var rightPhysicalObject = this.toolBaseManagement.GetOwner(this.Object) as IKinematicMachine;

            // Refused only when a robot would be placed onto a frame owned by another robot; every
            // other combination is allowed.
            return !(leftPhysicalObject != null && leftPhysicalObject.IsRobot && rightPhysicalObject != null && rightPhysicalObject.IsRobot);
        }
    }
}
