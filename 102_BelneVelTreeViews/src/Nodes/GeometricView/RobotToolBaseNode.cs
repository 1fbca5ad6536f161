using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.Atoms;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces.ToolBaseManagement;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace BelneVel.TreeViews.Nodes.GeometricView
{
    /// <summary>
    /// Node for Tools and BaseFrames.
    /// </summary>
    internal class RobotToolBaseNode : LandaliaTreeBaseNode, IComparable<RobotToolBaseNode>, IComparable
    {
        /// <summary>
        /// The fields display name.
        /// </summary>
        protected string displayName;

        /// <summary> Icon name of a reference pin </summary>
        private const string refPinIconName = "RefPinReference";

        /// <summary> Robot tool or base reference of this node. </summary>
        private readonly IFrameTcpBaseReference reference;

        /// <summary> The object the reference references to. </summary>
        private readonly INamedDomainObject referencedObject;

        /// <summary> The instance of the tool and base management. </summary>
        private readonly IToolBaseManagement toolBaseManagement;

        /// <summary>
        /// Initializes a new instance of the <see cref="RobotToolBaseNode"/> class. 
        /// </summary>
        /// <param name="reference">Robot tool or base reference.</param>
        /// <param name="referencedObject">Robot tool or base.</param>
        /// <param name="parentNode">Node that contains this node as child.</param>
        /// <param name="toolBaseManagement">The tool base management to use.</param>
        public RobotToolBaseNode(IFrameTcpBaseReference reference, INamedDomainObject referencedObject, NodeObject parentNode, IToolBaseManagement toolBaseManagement)
            : base(reference, parentNode)
        {
            // The reference drives ordering and naming; the referenced object is only observed for
            // changes and may be null, in which case nothing is observed.
            this.reference = reference;
            this.referencedObject = referencedObject;
            this.toolBaseManagement = toolBaseManagement;
            this.InitializeDisplayName();
        }

        /// <inheritdoc />
        public override bool AllowRename
        {
            get
            {
                // tool/base names should be changed in the robot
                return false;
            }
        }

        /// <inheritdoc />
        public override string DisplayName
        {
            get { return this.displayName; }

            set 
            {
                // The new name goes to the reference, then the cached display string is rebuilt so
                // the index prefix and default-name suffix follow it.
                this.reference.SetDefaultName(value);
                this.InitializeDisplayName();
            }
        }

        /// <inheritdoc />
        public override string EditableDisplayName
        {
            get { return this.reference.DisplayName; }
        }

        /// <inheritdoc />
        public override object Image
        {
            get
            {
                return this.IsRefPin ? ResourceService.GetIcon(RobotToolBaseNode.refPinIconName) : base.Image;
            }
        }

        /// <inheritdoc />
        public override string ImageName
        {
            get
            {
                return this.IsRefPin ? RobotToolBaseNode.refPinIconName : base.ImageName;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the reference and its referenced tool is a reference pin.
        /// </summary>
        public bool IsRefPin
        {
            get
            {
                var referenceWithTcp = this.reference as ITcpReference;
                // Both the cast and the Tcp can be null, as for base references, so either case
                // counts as not a reference pin.
                return referenceWithTcp != null && referenceWithTcp.Tcp != null && referenceWithTcp.Tcp.IsRefPin();
            }
        }

        /// <inheritdoc />
        public int CompareTo(RobotToolBaseNode other)
        {
            // Index 0 means unnumbered; mapping it to int.MaxValue sorts such entries after all
            // numbered ones, e.g. indices 3, 0, 1 sort as 1, 3, 0.
            var thisValue = this.reference.Index != 0
                    ? this.reference.Index : int.MaxValue;
            var otherValue = other.reference.Index != 0
                    ? other.reference.Index : int.MaxValue;
            return thisValue.CompareTo(otherValue);
        }

        /// <inheritdoc />
        public int CompareTo(object obj)
        {
            var other = obj as RobotToolBaseNode;
            if (other == null)
            {
                // Anything that is not a RobotToolBaseNode, including null, sorts after this node.
                return -1;
            }

            return this.CompareTo(other);
        }

        /// <inheritdoc />
        protected override void OnAssignedToTag()
        {
            // Object (Tool or Base) should be observed for changes
            base.OnAssignedToTag();
            // Handlers are attached only while the node is bound to a tree item and removed again
            // on unassignment, so hidden nodes are not kept alive by the model's events.
            this.ObserveChanges(true);
        }

        /// <inheritdoc />
        protected override void OnObjectPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this.ParentTreeViewAdv.InvokeRequired)
            {
                // Model events may arrive on a worker thread; the handler re-enters itself on the
                // UI thread before touching the tree.
                this.ParentTreeViewAdv.Invoke(new EventHandler<PropertyChangedEventArgs>(this.OnObjectPropertyChanged), sender, e);
                return;
            }

            if ("DisplayName".Equals(e.PropertyName))
            {
                this.InitializeDisplayName();
                this.OnPropertyChanged(this, e);
            }
            else if ("Index".Equals(e.PropertyName))
            {
                // An index change alters the sort order among siblings, so the whole parent list
                // is rebuilt rather than just this node's text.
                this.RefreshParentNode(true);
            }
        }

        /// <inheritdoc />
        protected override void OnUnassignedFromTag()
        {
            // stop observing changes if the object node is not visible
            base.OnUnassignedFromTag();
            this.ObserveChanges(false);
        }

        /// <summary>
        /// Gets the <see cref="IPhysicalObject"/> described by the hintObject; if the hintObject
        /// is no <see cref="IPhysicalObject"/>, its parent is used. For a kinematic node its
        /// kinematic machine is returned.
        /// </summary>
        /// <param name="hintObject">Describes the 'link'/node/IPhysicalObject, which should be search.</param>
        /// <returns>The matching <see cref="IPhysicalObject"/>, if any; otherwise null.</returns>
        private IPhysicalObject GetPhysicalObject(IDomainObject hintObject)
        {
            if (hintObject == null)
            {
                return null;
            }

            // A non-physical hint falls back to its parent; a kinematic node is lifted to its
            // machine so changes on the machine are observed.
            var physicalObject = hintObject as IPhysicalObject ?? hintObject.Parent as IPhysicalObject;
            var kinematicNode = physicalObject as IKinematicNode;
            if (kinematicNode != null)
            {
                physicalObject = kinematicNode.KinematicMachine;
            }
            
            return physicalObject;
        }

        /// <summary>
        /// Initialize <see cref="displayName"/>.
        /// </summary>
        private void InitializeDisplayName()
        {
            // Example: reference name "Gripper", default name "Tool3", index 3 gives "3: Gripper
            // (Tool3)"; with index 0 and an empty name it gives "?: " plus the no-name text and
            // the default name.
            this.displayName = string.IsNullOrEmpty(this.reference.DisplayName)
                ? Resources.NoName : this.reference.DisplayName;
            string defaultToolName = this.toolBaseManagement.GetDefaultBaseToolName(this.reference);
            // The default name is shown in brackets only when it differs, so an unrenamed entry is
            // not listed twice.
            if (this.displayName != defaultToolName)
            {
                this.displayName = string.Format("{0} ({1})", this.displayName, defaultToolName);
            }

            this.displayName 
                = string.Format("{0}: {1}", this.reference.Index == 0 ? "?" : this.reference.Index.ToString(CultureInfo.InvariantCulture), this.displayName);
        }

        /// <summary>
        /// Starts or stops observing changes of the referenced object and of
        /// the physical object it belongs to.
        /// </summary>
        /// <param name="register">A value indicating whether to register or not.</param>
        private void ObserveChanges(bool register)
        {
            if (this.referencedObject == null)
            {
                return;
            }

            if (register)
            {
                this.referencedObject.PropertyChanged += this.OnObjectPropertyChanged;
            }
            else
            {
                this.referencedObject.PropertyChanged -= this.OnObjectPropertyChanged;
            }

            // Subscribing to the owning physical object as well means renames of the object that
            // carries the tool or base also refresh this node.
            var physicalObject = this.GetPhysicalObject(this.referencedObject.Parent);
            if (physicalObject == null)
            {
                return;
            }

            if (register)
            {
                physicalObject.PropertyChanged += this.OnObjectPropertyChanged;
            }
            else
            {
                physicalObject.PropertyChanged -= this.OnObjectPropertyChanged;
            }
        }
    }
}
