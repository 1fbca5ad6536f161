/*
 * Gathers the catalog's PDD-flagged signals into one flat, parentless node so they can be picked
 * together. The constructor derives the display name, icon and logical name from the owner's
 * project and creates empty lists. It then walks the catalog, wrapping each signal for which
 * CatalogVariable.IsPddVariable holds in a CatalogVariable parented to this node. The node has no
 * children; every collected variable hangs directly under it, in the order the walk meets them.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Nodes
{
    using System.Collections.Generic;

    using global::BelneVel.Atoms.Device;
    using global::BelneVel.SignalConnection.Common;
    using global::BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.DataProvider;

    /// <summary>
    /// Shows the PDD variables as a node which can be selected as all variables.
    /// </summary>
    public class CatalogPddVariablesNode : IMpNode
    {
        #region Fields
        private readonly CatalogSegmentsData owner;
        private readonly List<IMpVariable> variables;
        private readonly List<Syritia.SignalConnection.IIOSignal> variablesAsSignals;
        #endregion

        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="CatalogPddVariablesNode" /> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        public CatalogPddVariablesNode(CatalogSegmentsData owner)
        {
            this.owner = owner;
            // The display name is a localized resource string, so it can differ by language while
            // LogicalName stays fixed.
            this.DisplayName = owner.Project.ResourceService.GetString("MPAdapter.MultiprogProject.PddVariablesNodeName");
            this.IconName = "GlobalVariables@MPAdapterResources";
            this.SignalTypes = Syritia.SignalConnection.IOType.All;
            // The logical name is the catalog name plus a fixed suffix: a catalog named Cell1
            // gives Cell1\PddVariables. Tag returns this same string.
            this.LogicalName = owner.Project.Catalog.Name + "\\PddVariables";
            this.SubNodes = new List<IMpNode>(0);
            this.SubItems = new List<Syritia.SignalConnection.ITreeItem>(0);
            // Both lists must exist before AddPddVariables runs below, since it appends to them.
            this.variables = new List<IMpVariable>();
            this.variablesAsSignals = new List<Syritia.SignalConnection.IIOSignal>();
            // The walk starts from the catalog's Signals collection; which overload below handles
            // it is decided by that collection's element type.
            this.AddPddVariables(owner.Project.Catalog.Signals);
        }
        #endregion

        #region IMpNode implementation
        /// <inheritdoc />
        public string LogicalName { get; private set; }

        /// <inheritdoc />
        public IMpConnectionData Owner
        {
            get
            {
                return this.owner;
            }
        }

        /// <inheritdoc />
        public IMpNode Parent
        {
            get
            {
                // Always a top-level node.
                return null;
            }
        }

        /// <inheritdoc />
        public IEnumerable<IMpNode> SubNodes { get; private set; }

        /// <inheritdoc />
        public IList<Syritia.SignalConnection.IIOSignal> Signals
        {
            get
            {
                return this.variablesAsSignals;
            }
        }

        /// <inheritdoc />
        public IList<IMpVariable> Variables
        {
            get
            {
                return this.variables;
            }
        }

        /// <inheritdoc />
        public bool SupportVariables
        {
            get
            {
                // False when the walk found no PDD-flagged signal.
                return this.variables.Count > 0;
            }
        }
        #endregion

        #region ITreeItem implementation
        /// <inheritdoc />
        public string DisplayName { get; private set; }

        /// <inheritdoc />
        public string IconName { get; private set; }

        /// <inheritdoc />
        public object Tag
        {
            get
            {
                return this.LogicalName;
            }
        }

        /// <inheritdoc />
        public IEnumerable<Syritia.SignalConnection.ITreeItem> SubItems { get; private set; }

        /// <inheritdoc />
        public Syritia.SignalConnection.IOType SignalTypes { get; private set; }
        #endregion

        #region Members
        /// <summary>
        /// Depth-first: each group's own signals are scanned before its nested groups, so a group's
        /// PDD variables come before those of its subgroups.
        /// </summary>
        private void AddPddVariables(IEnumerable<ISignalsGroup> signalsGroups)
        {
            foreach (var signalsGroup in signalsGroups)
            {
                this.AddPddVariables(signalsGroup.Signals);
                this.AddPddVariables(signalsGroup.SignalGroups);
            }
        }

        /// <summary>
        /// Signals without a true PddFlag property are skipped. There is no duplicate check, so a
        /// signal met twice would be added twice.
        /// </summary>
        private void AddPddVariables(IEnumerable<ISignalDeclaration> signals)
        {
            foreach (var signal in signals)
            {
                if (CatalogVariable.IsPddVariable(signal))
                {
                    var variable = new CatalogVariable(this, signal);
                    this.variablesAsSignals.Add(variable);
                    this.variables.Add(variable);
                }
            }
        }
        #endregion
    }
}
