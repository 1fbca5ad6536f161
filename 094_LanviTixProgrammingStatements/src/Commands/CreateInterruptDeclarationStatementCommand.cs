using System.ComponentModel.Composition;
using LanviTix.ProgrammingCore;
using LanviTix.Programming.Statements.Commands.Krl;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;

namespace LanviTix.Programming.Statements.Commands
{
    /// <summary>
    /// Creates an interrupt declaration statement, listed in the interrupt group at position 400 so
    /// it sorts before the interrupt switch at 500.
    /// </summary>
    [CommandLocation(StatementCommandLocations.Interrupt, 400)]
    [Export(typeof(IStatementCommand))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CreateInterruptDeclarationStatementCommand
        : CreateStatementCommand<InterruptDeclarationStatement>, IStatementContextCommand
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="CreateInterruptDeclarationStatementCommand"/> class.
        /// </summary>
        /// <param name="programmingContext">The programming context of the item.</param>
        /// <param name="simulationControl">The simulation control.</param>
        [ImportingConstructor]
        public CreateInterruptDeclarationStatementCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl)
            : base(programmingContext, simulationControl, "CreateInterruptDeclarationStatement",
                   Resources.InterruptDeclaration, Resources.InterruptDeclarationDescription, IconNames.InterruptDeclarationStatementIcon)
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
            return new CreateInterruptDeclarationStatementCommand(context, SimulationControl);
        }

        /// <summary>
        /// Opts in to inserting the declaration as robot-language text.
        /// </summary>
        protected override bool IsKrlCreationSupported()
        {
            return true;
        }

        protected override string CreateKrlStatement(IKrlStatementCreationContext context)
        {
            // A placeholder declaration: interrupt number 1, a condition named Condition and a
            // call to Call(). The user is expected to edit all three after insertion.
            return "    INTERRUPT DECL 1 WHEN Condition DO Call()";
        }
    }
}
