using System.ComponentModel.Composition;
using LanviTix.ProgrammingCore;
using LanviTix.Programming.Statements.Commands.Krl;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;

namespace LanviTix.Programming.Statements.Commands
{
    /// <summary>
    /// Creates an interrupt switch statement, listed in the interrupt group after the declaration
    /// command.
    /// </summary>
    [CommandLocation(StatementCommandLocations.Interrupt, 500)]
    [Export(typeof(IStatementCommand))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CreateInterruptStatementCommand
        : CreateStatementCommand<InterruptStatement>, IStatementContextCommand
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="CreateInterruptStatementCommand"/> class.
        /// </summary>
        /// <param name="programmingContext">The programming context of the item.</param>
        /// <param name="simulationControl">The simulation control.</param>
        [ImportingConstructor]
        public CreateInterruptStatementCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl)
            : base(programmingContext, simulationControl, "CreateInterruptStatement",
                   Resources.Interrupt, Resources.InterruptDescription, IconNames.InterruptStatementIcon)
        {
        }

        #endregion Constructors

        /// <summary>
        /// Creates a copy of this command which belongs to another context.
        /// </summary>
        /// <param name="context">The context to create the command for.</param>
        /// <returns>A new context bound instance of this command.</returns>
        public IStatementContextCommand CreateForContext(IProgrammingContext context)
        {
            // The copy keeps the shared simulation control and is bound only to the given context.
            return new CreateInterruptStatementCommand(context, SimulationControl);
        }

        /// <summary>
        /// Opts in to inserting the statement as robot-language text.
        /// </summary>
        protected override bool IsKrlCreationSupported()
        {
            return true;
        }

        /// <summary>
        /// The emitted text switches on interrupt number 1, the same number the declaration
        /// template declares, so the two templates fit together as inserted.
        /// </summary>
        protected override string CreateKrlStatement(IKrlStatementCreationContext context)
        {
            return "    INTERRUPT ON 1";
        }
    }
}
