/*
 * Shows a kinematic node group in the tree as a node that cannot be renamed. Its label comes from
 * the group's group-type property, and its children are those kinematic nodes of the group that
 * the access rights manager lets the user see.
 */
namespace BelneVel.TreeViews.Nodes.HardwareView
{
    using Syritia.ObjectStoreUI.StructureProvider;
    using global::BelneVel.Atoms;
    using global::BelneVel.Atoms.KinematicMachine;

    /// <summary>
    /// A node that represents a domain object of a kinematic network.
    /// </summary>
    internal class KinematicNodeGroupNode : LandaliaTreeBaseNode
    {
        private const string Grouptype = "Mada/Krc/GroupType";

        public KinematicNodeGroupNode(IKinematicNodeGroup group, ActiveDeviceNode activeDeviceNode)
            : base(group, activeDeviceNode)
        {
            Group = group;
        }

        public override bool AllowRename
        {
            get { return false; }
        }

        public override string DisplayName
        {
            get
            {
                if (this.Group.PropertiesRoot.ContainsProperty(Grouptype))
                {
                    var text = this.Group.PropertiesRoot.GetValue<string>(Grouptype);
                    // Two known group-type values map to localized resource text. Any other value,
                    // for example a custom type name, is shown as stored.
                    switch (text)
                    {
                        case "MainAxisModel": return Resources.MainAxisModel;
                        case "WristAxisModel": return Resources.WristAxisModel;
                        default: return text;
                    }
                }
                else
                {
                    return "Node group";
                }
            }
        }

        public IKinematicNodeGroup Group { get; private set; }

        protected override void UpdateInnerList()
        {
            // Clearing first makes each update rebuild the children from scratch, so repeated
            // calls do not add duplicate nodes.
            this.InnerList.Clear();

            foreach (var node in this.Group.KinematicNodes)
            {
                // Nodes hidden by access rights get no child node, so the child count can be
                // smaller than KinematicNodes.
                if (Provider.AccessRightsManager.IsVisible(node))
                {
                    this.InnerList.Add(new KinematicNodeNode(node, this));
                }
            }

            // The base update is called only after the list has been cleared and refilled.
            base.UpdateInnerList();
        }
    }
}
