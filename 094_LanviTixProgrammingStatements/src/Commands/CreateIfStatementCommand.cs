using System.ComponentModel.Composition;
using LanviTix.ProgrammingCore;
using LanviTix.Programming.Statements.Commands.Krl;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;

namespace LanviTix.Programming.Statements.Commands
{
    /// <summary>
    /// Creates an if statement.
    /// </summary>
    [CommandLocation(StatementCommandLocations.ControlFlow, 100)]
    [Export(typeof(IStatementCommand))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CreateIfStatementCommand
        : CreateStatementCommand<IfStatement>, IStatementContextCommand
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="CreateIfStatementCommand"/> class.
        /// </summary>
        /// <param name="programmingContext">The programming context of the item.</param>
        /// <param name="simulationControl">The simulation control.</param>
        [ImportingConstructor]
        public CreateIfStatementCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl)
            : base(programmingContext, simulationControl, nameof(CreateIfStatementCommand),
                   Resources.IfElse, Resources.IfElseDescritpion, IconNames.IfStatementIcon)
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
            // The copy keeps the shared simulation control and swaps in only the programming
            // context.
            return new CreateIfStatementCommand(context, SimulationControl);
        }

        /// <summary>
        /// Opts in to inserting the statement as robot-language text.
        /// </summary>
        protected override bool IsKrlCreationSupported()
        {
            return true;
        }

        protected override string CreateKrlStatement(IKrlStatementCreationContext context)
        {
            // An empty branch with a constant TRUE condition and an empty ELSE. Each of the three
            // lines carries the same four-space indent and is joined by CRLF, so the block lands
            // as a well-formed skeleton for the user to fill in.
            return "    IF TRUE THEN\r\n    ELSE\r\n    ENDIF";
        }
    }
}
