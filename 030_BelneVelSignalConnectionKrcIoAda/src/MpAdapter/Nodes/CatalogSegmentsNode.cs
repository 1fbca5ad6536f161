/*
 * Builds one flat, parentless node listing each input and output configuration of a catalog as a
 * CatalogSegmentVariable. The constructor fixes the display name, icon and logical name from the
 * owner's project and creates empty lists. Then, if configurations were given, it appends one
 * variable per input configuration followed by one per output configuration. Each variable
 * receives this node as parent and reads its LogicalName while being built, so LogicalName must be
 * set before any variable is created.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.Nodes
{
    using System.Collections.Generic;

    using global::BelneVel.AtomsServices.ExtensionMethods;
    using global::BelneVel.Atoms.Device;
    using global::BelneVel.SignalConnection.Common;
    using global::BelneVel.SignalConnection.KrcIoAdapter.MpAdapter.DataProvider;

    /// <summary>
    /// Shows the IO groups as a node with the list of groups below.
    /// </summary>
    public class CatalogSegmentsNode : IMpNode
    {
        #region Fields
        /// <summary>
        /// Name of an optional catalog property whose value replaces the catalog name in
        /// LogicalName.
        /// </summary>
        private const string LastSystemNamePropertyName = "lastSystemName";
        private readonly CatalogSegmentsData owner;
        private readonly IList<IMpVariable> variables;
        private readonly IList<Syritia.SignalConnection.IIOSignal> variablesAsSignals;
        #endregion

        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="CatalogSegmentsNode" /> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="ioConfigurations">The list of segment variables.</param>
        public CatalogSegmentsNode(CatalogSegmentsData owner, IMpIOConfigurations ioConfigurations)
        {
            this.owner = owner;
            this.DisplayName = owner.Project.ResourceService.GetString("MPAdapter.MultiprogProject.IoGroupsNodeName");
            this.IconName = "MultiprogIoConfiguration";
            this.SignalTypes = Syritia.SignalConnection.IOType.All;
            // If the catalog carries a lastSystemName property, its value is used: lastSystemName
            // Robot1 gives Robot1\Segments. Otherwise the catalog name is used, and Catalog1 gives
            // Catalog1\Segments.
            if (owner.Project.Catalog.ContainsProperty(LastSystemNamePropertyName))
            {
                this.LogicalName = owner.Project.Catalog.GetPropertyValue<string>(LastSystemNamePropertyName) + "\\Segments";
            }
            else
            {
                this.LogicalName = owner.Project.Catalog.Name + "\\Segments";
            }

            // These collections are created before the null check below, so an empty node still
            // returns empty lists rather than null.
            this.SubNodes = new List<IMpNode>(0);
            this.SubItems = new List<Syritia.SignalConnection.ITreeItem>(0);
            this.variables = new List<IMpVariable>();
            this.variablesAsSignals = new List<Syritia.SignalConnection.IIOSignal>();

            // A null configuration set leaves the node empty, with SupportVariables false.
            if (ioConfigurations == null)
            {
                return;
            }

            // Each direction list may be null on its own; a null list is skipped while the other
            // is still read.
            if (ioConfigurations.InputConfigurations != null)
            {
                foreach (var inputConfiguration in ioConfigurations.InputConfigurations)
                {
                    // Inputs are added first, so in Variables and Signals every input comes before
                    // every output, each group in source order. The same object goes into both
                    // lists.
                    var ioGroup = new CatalogSegmentVariable(this, inputConfiguration, Syritia.SignalConnection.IOType.Input);
                    this.variablesAsSignals.Add(ioGroup);
                    this.variables.Add(ioGroup);
                }
            }

            if (ioConfigurations.OutputConfigurations != null)
            {
                foreach (var outputConfiguration in ioConfigurations.OutputConfigurations)
                {
                    var ioGroup = new CatalogSegmentVariable(this, outputConfiguration, Syritia.SignalConnection.IOType.Output);
                    this.variablesAsSignals.Add(ioGroup);
                    this.variables.Add(ioGroup);
                }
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
                // Tag is the logical name, which identifies this node.
                return this.LogicalName;
            }
        }

        /// <inheritdoc />
        public IEnumerable<Syritia.SignalConnection.ITreeItem> SubItems { get; private set; }

        /// <inheritdoc />
        public Syritia.SignalConnection.IOType SignalTypes { get; private set; }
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
                // Always a top-level node with no parent.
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
                // False when no configuration was supplied or both direction lists were empty.
                return this.variables.Count > 0;
            }
        }
        #endregion
    }
}
