using System.ComponentModel.Composition;
using LanviTix.ProgrammingCore;
using LanviTix.Programming.Statements.Commands.Krl;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;

namespace LanviTix.Programming.Statements.Commands
{
    /// <summary>
    /// Creates a pulse statement.
    /// </summary>
    public class CreatePulseStatementCommand
        : CreateStatementCommand<PulseStatement>, IStatementContextCommand
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="CreatePulseStatementCommand"/> class.
        /// </summary>
        /// <param name="programmingContext">The programming context of the item.</param>
        /// <param name="simulationControl">The simulation control.</param>
        [ImportingConstructor]
        public CreatePulseStatementCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl)
            : base(programmingContext, simulationControl, nameof(CreatePulseStatementCommand),
                   Resources.Pulse, Resources.PulseDescription, IconNames.PulseStatementIcon)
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
            return new CreatePulseStatementCommand(context, SimulationControl);
        }

        /// <summary>
        /// Opts in to inserting the pulse as robot-language text.
        /// </summary>
        protected override bool IsKrlCreationSupported()
        {
            return true;
        }

        protected override string CreateKrlStatement(IKrlStatementCreationContext context)
        {
            // The template pulses output 1 with the value False for a duration of 1.0.
            return "    PULSE ($OUT[1], False, 1.0)";
        }
    }
}
