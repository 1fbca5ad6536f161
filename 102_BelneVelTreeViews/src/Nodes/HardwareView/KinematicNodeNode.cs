namespace BelneVel.TreeViews.Nodes.HardwareView
{
    using Syritia.ObjectStoreUI.StructureProvider;
    using global::BelneVel.Atoms.KinematicMachine;

    /// <summary>
    /// A node that represents a domain object of a kinematic network.
    /// </summary>
    internal class KinematicNodeNode : LandaliaTreeBaseNode
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="T:BelneVel.TreeViews.Nodes.HardwareView.KinematicNodeNode" /> class.
        /// </summary>
        /// <param name="node">The actuator object.</param>
        /// <param name="activeDeviceNode">The reference to the parent node.</param>
        public KinematicNodeNode(IKinematicNode node, LandaliaTreeBaseNode activeDeviceNode)
            : base(node, activeDeviceNode)
        {
            // Kinematic nodes are part of the machine definition, so they cannot be deleted or
            // renamed from the tree.
            this.AllowDelete = false;
        }

        public override bool AllowRename
        {
            get { return false; }
        }

        public override string DisplayName
        {
            get
            {
                var node = Object as IKinematicNode;

                if (node == null)
                {
                    return base.DisplayName;
                }

                return node.GetIdentifier();
            }
        }

        #endregion Constructor

        #region Public Methods and Operators

        protected override void UpdateInnerList()
        {
            this.InnerList.Clear();

            var node = Object as IKinematicNode;

            // Only the master drive is shown as a child. A node without one, or whose drive is
            // hidden by access rights, has no children.
            if (node == null || node.MasterDrive == null)
            {
                return;
            }

            if (!Provider.AccessRightsManager.IsVisible(node.MasterDrive))
            {
                return;
            }

            this.InnerList.Add(new DriveNode(node.MasterDrive, this));

            base.UpdateInnerList();
        }

        #endregion Public Methods and Operators
    }
}
