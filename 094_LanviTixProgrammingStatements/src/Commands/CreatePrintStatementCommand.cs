/*
 * Exports a shared command that adds a print statement, either as a statement object or as KRL
 * text. The statement's Text and the emitted ;@PRINT comment line carry the same default message,
 * so both creation paths start with identical content.
 */
using System.ComponentModel.Composition;
using LanviTix.ProgrammingCore;
using LanviTix.Programming.Statements.Commands.Krl;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;

namespace LanviTix.Programming.Statements.Commands
{
    /// <summary>
    /// Order 50 in the Simulation group places it ahead of the Python command, which uses 70.
    /// </summary>
    [CommandLocation(StatementCommandLocations.Simulation, 50)]
    [Export(typeof(IStatementCommand))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CreatePrintStatementCommand : CreateStatementCommand<PrintStatement>, IStatementContextCommand
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="CreatePrintStatementCommand"/> class.
        /// </summary>
        /// <param name="programmingContext">The programming context of the item.</param>
        /// <param name="simulationControl">The simulation control.</param>
        [ImportingConstructor]
        public CreatePrintStatementCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl)
            : base(programmingContext, simulationControl, nameof(CreatePrintStatementCommand),
                   Resources.PrintDisplayName, null, IconNames.PrintStatementIcon)
        {
        }

        #endregion Constructors

        /// <summary>
        /// Returns a new instance for the other context, reusing this instance's simulation
        /// control.
        /// </summary>
        public IStatementContextCommand CreateForContext(IProgrammingContext context)
        {
            return new CreatePrintStatementCommand(context, SimulationControl);
        }

        protected override void OnStatementCreated(PrintStatement statement)
        {
            base.OnStatementCreated(statement);
            // Assigned after the base hook, so this default replaces any Text the base hook may
            // have set.
            statement.Text = "Home = {XHOME}";
        }

        protected override bool IsKrlCreationSupported()
        {
            return true;
        }

        protected override string CreateKrlStatement(IKrlStatementCreationContext context)
        {
            // The message is written as a KRL comment carrying the ;@PRINT marker and matches the
            // Text given to created statements.
            return "   ;@PRINT Home = {XHOME}";
        }
    }
}
