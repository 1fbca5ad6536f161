/*
 * Mirrors a catalog signal group and all of its nested groups as a tree of nodes for the signal
 * connection view. Construction is recursive. Each node builds one child node per nested group,
 * handing down the same owner and itself as parent. It then wraps each of the group's own signals
 * in a CatalogVariable whose parent is this node. The whole subtree is built once, up front, and
 * this class adds nothing to its lists afterwards.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Nodes
{
    using System.Collections.Generic;

    using global::BelneVel.Atoms.Device;
    using global::BelneVel.SignalConnection.Common;
    using global::BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.DataProvider;

    /// <summary>
    /// Implements a catalog node containing information about the catalog structure and used for
    /// source, target or both.
    /// </summary>
    public class CatalogGroupNode : IMpNode
    {
        #region Fields

        private readonly string displayName;
        private readonly string logicalName;
        private readonly string iconName;
        private readonly Syritia.SignalConnection.IOType signalTypes;
        private readonly CatalogVariablesData owner;
        private readonly CatalogGroupNode parent;
        /// <summary>
        /// Child nodes and variables are each kept twice, once per interface type, so
        /// SubNodes/SubItems and Variables/Signals return the same objects in the same order
        /// without casting or copying on every read.
        /// </summary>
        private readonly IList<IMpNode> subNodes;
        private readonly IList<Syritia.SignalConnection.ITreeItem> subNodesAsTreeItems;
        private readonly IList<IMpVariable> variables;
        private readonly IList<Syritia.SignalConnection.IIOSignal> variablesAsSignals;

        #endregion

        #region Construction
        /// <summary>
        /// The owner is shared by the whole tree. Children always receive this node as parent, so
        /// only a root created by a caller can have a null Parent. List capacities are sized from
        /// the group's counts so the lists don't regrow while being filled.
        /// </summary>
        public CatalogGroupNode(CatalogVariablesData owner, CatalogGroupNode parent, ISignalsGroup signalGroup)
        {
            this.owner = owner;
            this.parent = parent;
            this.displayName = signalGroup.DisplayName;
            this.logicalName = signalGroup.Name;
            // Group nodes get no icon, and every group accepts all signal types.
            this.iconName = null;
            this.signalTypes = Syritia.SignalConnection.IOType.All;
            this.subNodes = new List<IMpNode>(signalGroup.SignalGroups.Count);
            this.subNodesAsTreeItems = new List<Syritia.SignalConnection.ITreeItem>(signalGroup.SignalGroups.Count);

            // Recursion depth follows the nesting depth of the catalog groups; a group with no
            // nested groups ends it with empty child lists.
            foreach (var childGroup in signalGroup.SignalGroups)
            {
                var subNode = new CatalogGroupNode(owner, this, childGroup);
                this.subNodesAsTreeItems.Add(subNode);
                this.subNodes.Add(subNode);
            }

            this.variables = new List<IMpVariable>(signalGroup.Signals.Count);
            this.variablesAsSignals = new List<Syritia.SignalConnection.IIOSignal>(signalGroup.Signals.Count);

            foreach (var signal in signalGroup.Signals)
            {
                var variable = new CatalogVariable(this, signal);
                this.variablesAsSignals.Add(variable);
                this.variables.Add(variable);
            }
        }
        #endregion

        #region ITreeItem Implementation

        /// <summary>
        /// Tag is free storage for callers; this class never reads or writes it, so it starts as
        /// null.
        /// </summary>
        public object Tag { get; set; }

        public string DisplayName
        {
            get
            {
                return this.displayName;
            }
        }

        public string LogicalName
        {
            get
            {
                return this.logicalName;
            }
        }

        public string IconName
        {
            get
            {
                return this.iconName;
            }
        }

        public Syritia.SignalConnection.IOType SignalTypes
        {
            get
            {
                return this.signalTypes;
            }
        }
        #endregion

        #region IMpNode Implementation

        public IMpConnectionData Owner
        {
            get
            {
                return this.owner;
            }
        }

        public IMpNode Parent
        {
            get
            {
                return this.parent;
            }
        }

        public IEnumerable<Syritia.SignalConnection.ITreeItem> SubItems
        {
            get
            {
                return this.subNodesAsTreeItems;
            }
        }

        public IEnumerable<IMpNode> SubNodes
        {
            get
            {
                return this.subNodes;
            }
        }

        public IList<Syritia.SignalConnection.IIOSignal> Signals
        {
            get
            {
                return this.variablesAsSignals;
            }
        }

        public IList<IMpVariable> Variables
        {
            get
            {
                return this.variables;
            }
        }

        /// <summary>
        /// True only when this group has signals of its own; a group whose signals all sit in
        /// nested groups reports false.
        /// </summary>
        public bool SupportVariables
        {
            get
            {
                return this.variables.Count > 0;
            }
        }
        #endregion
    }
}
