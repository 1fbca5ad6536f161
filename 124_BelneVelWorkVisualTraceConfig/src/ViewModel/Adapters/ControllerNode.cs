using System;
using BelneVel.WorkVisualCommonUI.TreeList;

namespace BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters
{
    /// <summary>A controller (configuration source) of a cell in the save-as dialog's tree.</summary>
    public class ControllerNode : CheckableHierarchicalItemBase
    {
        private readonly CellNode cell;

        /// <summary>Initializes a new instance of the <see cref="ControllerNode" /> class.</summary>
        /// <param name="configurationSource">The controller's configuration source.</param>
        /// <param name="cell">The cell the controller belongs to.</param>
        public ControllerNode(ConfigurationSource configurationSource, CellNode cell)
        {
            this.ConfigurationSource = configurationSource ?? throw new ArgumentNullException(nameof(configurationSource));
            this.cell = cell ?? throw new ArgumentNullException(nameof(cell));
        }

        /// <summary>Gets the controller's configuration source.</summary>
        public ConfigurationSource ConfigurationSource { get; private set; }

        /// <inheritdoc />
        public override string DisplayName => this.ConfigurationSource.DisplayName;

        /// <inheritdoc />
        public override CheckableHierarchicalItemBase CheckableParent
        {
            get => this.cell;

            protected set => throw new InvalidOperationException("Changing the parent is not supported.");
        }
    }
}
