/*
 * Shows a TCP reference as a leaf node. Its name is the reference's name, followed by the name of
 * the physical object holding the TCP, or of that object's kinematic machine, when that object
 * differs from the reference's own. Property changes on the TCP, its physical object and that
 * object's machine are routed to OnObjectPropertyChanged while the node is assigned. The same
 * handlers are removed on unassignment.
 */
namespace BelneVel.TreeViews.Nodes.GeometricView
{
    using Syritia;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.ObjectStoreUI.StructureProvider;
    using BelneVel.Atoms;
    using BelneVel.Atoms.KinematicMachine;
    using BelneVel.Atoms.Device;
    using BelneVel.Atoms.PhysicalObject;
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using BelneVel.WorkVisualCommonUI;

    internal class TcpReferenceNode : LandaliaTreeBaseNode
    {
        private const string formatterString = " ({0})";

        internal TcpReferenceNode(IDomainObject tcp, NodeObject parent)
            : base(tcp, parent)
        {
        }

        public override string DisplayName
        {
            get
            {
                // Only the part before the suffix is stored; the setter writes the name, and
                // EditableDisplayName leaves the suffix out, so editing never saves the
                // parenthesised part.
                return string.Format("{0}{1}", Object.DefaultName(), GetTcpParentName(Object, ParentNode));
            }

            set
            {
                Object.SetDefaultName(value);
            }
        }

        public override string EditableDisplayName
        {
            get
            {
                return Object.DefaultName();
            }
        }

        public override bool HasChildren
        {
            get
            {
                return false;
            }
        }

        public override object Image
        {
            get
            {
                return DefaultImageAttribute.GetValue(this.Object);
            }
        }

        public override string ImageName
        {
            get
            {
                return DefaultImageAttribute.GetName(this.Object);
            }
        }

        public override string ToolTipText
        {
            get { return string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", Resources.Tcp, DisplayName); }
        }

        /// <summary>
        /// Hides the base Object with a typed view; it is null when the domain object is not an
        /// ITcpReference.
        /// </summary>
        private ITcpReference Object
        {
            get { return base.Object as ITcpReference; }
        }

        /// <summary>
        /// Example: a reference whose TCP sits on a kinematic node of machine R1 yields " (R1)".
        /// The result is empty when the TCP or its physical object is missing, or when the TCP lies
        /// on the reference's own object.
        /// </summary>
        internal static string GetTcpParentName(ITcpReference tcpReference, NodeObject node)
        {
            if (tcpReference.Tcp == null || tcpReference.Tcp.PhysicalObject == null)
            {
                return string.Empty;
            }

            var physicalObject = tcpReference.Tcp.PhysicalObject;
            if (physicalObject == tcpReference.PhysicalObject)
            {
                return string.Empty;
            }

            var kinematicNode = physicalObject as IKinematicNode;
            if (kinematicNode != null && kinematicNode.KinematicMachine != null)
            {
                return string.Format(formatterString, kinematicNode.KinematicMachine.DefaultName());
            }

            return string.Format(formatterString, physicalObject.DefaultName());
        }

        /// <summary>
        /// Reads the same chain as GetTcpParentName, so the node hears renames of whichever object
        /// supplies the suffix.
        /// </summary>
        protected override void OnAssignedToTag()
        {
            base.OnAssignedToTag();
            if (this.Object.Tcp != null)
            {
                this.Object.Tcp.PropertyChanged += this.OnObjectPropertyChanged;
                if (this.Object.Tcp.PhysicalObject != null)
                {
                    this.Object.Tcp.PhysicalObject.PropertyChanged += this.OnObjectPropertyChanged;
                    // KinematicMachine is null-checked here, as in GetTcpParentName.
                    if (this.Object.Tcp.PhysicalObject is IKinematicNode && (this.Object.Tcp.PhysicalObject as IKinematicNode).KinematicMachine != null)
                    {
                        (this.Object.Tcp.PhysicalObject as IKinematicNode).KinematicMachine.PropertyChanged += this.OnObjectPropertyChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Must detach the same handlers that OnAssignedToTag attached, following the same null
        /// checks.
        /// </summary>
        protected override void OnUnassignedFromTag()
        {
            base.OnUnassignedFromTag();
            if (this.Object.Tcp != null)
            {
                this.Object.Tcp.PropertyChanged -= this.OnObjectPropertyChanged; 
                if (this.Object.Tcp.PhysicalObject != null)
                {
                    this.Object.Tcp.PhysicalObject.PropertyChanged -= this.OnObjectPropertyChanged;
                    if (this.Object.Tcp.PhysicalObject is IKinematicNode && (this.Object.Tcp.PhysicalObject as IKinematicNode).KinematicMachine != null)
                    {
                        (this.Object.Tcp.PhysicalObject as IKinematicNode).KinematicMachine.PropertyChanged -= this.OnObjectPropertyChanged;
                    }
                }
            }
        }
    }
}
