using System.ComponentModel.Composition;
using LanviTix.ProgrammingCore;
using LanviTix.Programming.Statements.Commands.Krl;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;

namespace LanviTix.Programming.Statements.Commands
{
    /// <summary>
    /// Creates an endless loop statement in the loops group.
    /// </summary>
    [CommandLocation(StatementCommandLocations.Loops, 400)]
    [Export(typeof(IStatementCommand))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CreateLoopStatementCommand
        : CreateStatementCommand<LoopStatement>, IStatementContextCommand
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="CreateLoopStatementCommand"/> class.
        /// </summary>
        /// <param name="programmingContext">The programming context of the item.</param>
        /// <param name="simulationControl">The simulation control.</param>
        [ImportingConstructor]
        public CreateLoopStatementCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl)
            : base(programmingContext, simulationControl, "CreateLoopStatement",
                   Resources.Loop, Resources.LoopDescription, IconNames.LoopStatementIcon)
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
            return new CreateLoopStatementCommand(context, SimulationControl);
        }

        /// <summary>
        /// Opts in to inserting the loop as robot-language text.
        /// </summary>
        protected override bool IsKrlCreationSupported()
        {
            return true;
        }

        protected override string CreateKrlStatement(IKrlStatementCreationContext context)
        {
            // An empty LOOP/ENDLOOP pair joined by CRLF with a four-space indent, leaving the body
            // for the user.
            return "    LOOP\r\n    ENDLOOP";
        }
    }
}
