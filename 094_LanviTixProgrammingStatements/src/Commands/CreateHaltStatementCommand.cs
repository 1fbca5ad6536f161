using System.ComponentModel.Composition;
using LanviTix.ProgrammingCore;
using LanviTix.Programming.Statements.Commands.Krl;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;

namespace LanviTix.Programming.Statements.Commands
{
    /// <summary>
    /// Creates a halt statement.
    /// </summary>
    [CommandLocation(StatementCommandLocations.Miscellaneous, 100)]
    [Export(typeof(IStatementCommand))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CreateHaltStatementCommand
        : CreateStatementCommand<HaltStatement>, IShortcut, IStatementContextCommand
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="CreateHaltStatementCommand"/> class.
        /// </summary>
        /// <param name="programmingContext">The programming context of the item.</param>
        /// <param name="simulationControl">The simulation control.</param>
        [ImportingConstructor]
        public CreateHaltStatementCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl)
            : base(programmingContext, simulationControl, nameof(CreateHaltStatementCommand),
                   Resources.Halt, Resources.HaltDescription, IconNames.HaltStatementIcon)
        {
        }

        #endregion Constructors

        /// <summary>
        /// Gets the shortcut of this command.
        /// </summary>
        public string Shortcut => "Ctrl+T, H";

        /// <summary>
        /// Creates a copy of this command which belongs to another context.
        /// </summary>
        /// <param name="context">The context to create the command for.</param>
        /// <returns>A new context bound instance of this command.</returns>
        public IStatementContextCommand CreateForContext(IProgrammingContext context)
        {
            // The copy shares this command's simulation control and is bound only to the given
            // context, so one command can serve several programming contexts.
            return new CreateHaltStatementCommand(context, this.SimulationControl);
        }

        /// <summary>
        /// Returning true lets this command insert its statement as robot-language text as well as
        /// a model element.
        /// </summary>
        protected override bool IsKrlCreationSupported()
        {
            return true;
        }

        /// <summary>
        /// The fixed four-space indent lines the inserted text up with the other generated
        /// statements; the context is not used.
        /// </summary>
        protected override string CreateKrlStatement(IKrlStatementCreationContext context)
        {
            return "    HALT";
        }
    }
}
