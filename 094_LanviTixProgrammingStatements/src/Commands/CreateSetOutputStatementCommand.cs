using System.ComponentModel.Composition;
using BelneVel.Krl2.Contracts;
using LanviTix.ProgrammingCore;
using LanviTix.Programming.Statements.Commands.Krl;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;

namespace LanviTix.Programming.Statements.Commands
{
    /// <summary>
    /// A command to create an <see cref="SetOutputStatement"/> and 
    /// insert it into the sim program.
    /// </summary>
    public class CreateSetOutputStatementCommand 
        : CreateStatementCommand<SetOutputStatement>, IStatementContextCommand
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="programmingContext">
        /// An instance of <see cref="IProgrammingContext"/>.
        /// </param>
        /// <param name="simulationControl">
        /// An instance of <see cref="ISimulationControl"/>.
        /// </param>
        [ImportingConstructor]
        public CreateSetOutputStatementCommand(
            IProgrammingContext programmingContext,
            ISimulationControl simulationControl
        ) : base(
            programmingContext, 
            simulationControl,
            "CreateSetOutputStatementCommand",
            Resources.SetOutputStatement,
            null,
            IconNames.SetOutputStatementIcon)
        {
        }

        /// <summary>
        /// Creates an instance of  <see cref="CreateSetOutputStatementCommand"/>
        /// for the specified programming environment.
        /// </summary>
        /// <param name="context">
        /// An instance of <see cref="IProgrammingContext"/>.  
        /// This parameter cannot be null.
        /// </param>
        /// <returns>
        /// The command instance for the specified environment.
        /// </returns>
        public IStatementContextCommand CreateForContext(IProgrammingContext context)
        {
            // The copy gets the given context but reuses this instance's simulation control, so
            // all copies follow the same simulation state while teaching into their own
            // environment.
            return new CreateSetOutputStatementCommand(
                context, 
                SimulationControl);
        }

        /// <inheritdoc/>
        protected override bool IsKrlCreationSupported()
        {
            // Returning true makes the command available in the robot-language source editor as
            // well as in the graphical program.
            return true;
        }

        /// <inheritdoc/>
        protected override string CreateKrlStatement(IKrlStatementCreationContext context)
        {
            // Inserts an assignment that sets output 1 to TRUE, with the four-space indent the
            // other inserted statements use.
            return "    $OUT[1]=TRUE";
        }
    }
}
