// ReSharper disable once RedundantUsingDirective
namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Nodes
{
    using System.Collections.Generic;

    using Syritia.SignalConnection;

    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.ExtensionMethods;
    using BelneVel.SignalConnection.Common;

    /// <summary>
    /// Read-only tree node built from one ISignalsGroup, recursing through nested groups so the
    /// whole subtree exists once the root constructor returns. Nested groups become child
    /// SignalGroupNode objects with this node as parent and the same owner. Each signal declaration
    /// becomes a SignalDeclarationVariable, and nothing is rebuilt afterwards.
    /// </summary>
    public class SignalGroupNode : IMpNode
    {
        private readonly string displayName;
        private readonly string logicalName;
        private readonly string iconName;
        private readonly IOType signalTypes;

        private readonly IMpConnectionData owner;
        private readonly SignalGroupNode parent;

        /// <summary>
        /// Both lists hold the same child nodes in the same order, typed once as IMpNode and once
        /// as ITreeItem, so SubNodes and SubItems can hand them out without casting.
        /// </summary>
        private readonly IList<IMpNode> subNodes;
        private readonly IList<ITreeItem> subNodesAsTreeItems;

        /// <summary>
        /// The same pairing for variables: identical objects seen as IMpVariable and as IIOSignal.
        /// </summary>
        private readonly IList<IMpVariable> variables;
        private readonly IList<IIOSignal> variablesAsSignals;

        public SignalGroupNode(IMpConnectionData owner, SignalGroupNode parent, ISignalsGroup signalGroup)
        {
            this.owner = owner;
            this.parent = parent;

            // Optional group properties override the defaults. The display name falls back to the
            // group's DisplayName, the logical name to its Name, the icon name to null and the
            // signal types to IOType.None.
            displayName = signalGroup.ContainsProperty("DisplayName") ? signalGroup.GetPropertyValue<string>("DisplayName") : signalGroup.DisplayName;
            logicalName = signalGroup.ContainsProperty("LogicalName") ? signalGroup.GetPropertyValue<string>("LogicalName") : signalGroup.Name;
            iconName = signalGroup.ContainsProperty("IconName") ? signalGroup.GetPropertyValue<string>("IconName") : null;
            signalTypes = signalGroup.ContainsProperty("SignalTypes") ? signalGroup.GetPropertyValue<IOType>("SignalTypes") : IOType.None;

            var childGroups = signalGroup.SignalGroups;
            // Lists are sized to the child count up front.
            subNodes = new List<IMpNode>(childGroups.Count);
            subNodesAsTreeItems = new List<ITreeItem>(childGroups.Count);
            foreach (var childGroup in childGroups)
            {
                var childNode = new SignalGroupNode(owner, this, childGroup);
                subNodesAsTreeItems.Add(childNode);
                subNodes.Add(childNode);
            }

            var childDeclarations = signalGroup.Signals;
            variables = new List<IMpVariable>(childDeclarations.Count);
            variablesAsSignals = new List<IIOSignal>(childDeclarations.Count);
            foreach (var childDeclaration in childDeclarations)
            {
                var childVariable = new SignalDeclarationVariable(this, childDeclaration);
                variablesAsSignals.Add(childVariable);
                variables.Add(childVariable);
            }
        }

        #region IMpNode implementation
        /// <summary>
        /// A free slot for callers; this class never reads or writes it.
        /// </summary>
        public object Tag { get; set; }
        public string DisplayName { get { return displayName; } }
        public string LogicalName { get { return logicalName; } }
        public string IconName { get { return iconName; } }
        public IOType SignalTypes { get { return signalTypes; } }
        public IMpConnectionData Owner { get { return owner; } }
        public IMpNode Parent { get { return parent; } }
        public IEnumerable<ITreeItem> SubItems { get { return subNodesAsTreeItems; } }
        public IEnumerable<IMpNode> SubNodes { get { return subNodes; } }
        public IList<IIOSignal> Signals { get { return variablesAsSignals; } }
        public IList<IMpVariable> Variables { get { return variables; } }
        /// <summary>
        /// True only when the group declared at least one signal; child groups do not count.
        /// </summary>
        public bool SupportVariables { get { return variables.Count > 0; } }
        #endregion
    }
}
