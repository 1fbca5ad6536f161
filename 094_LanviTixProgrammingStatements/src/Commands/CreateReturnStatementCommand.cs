using System.ComponentModel.Composition;
using LanviTix.ProgrammingCore;
using LanviTix.Programming.Statements.Commands.Krl;
using LanviTix.Programming.Statements.Icons;

namespace LanviTix.Programming.Statements.Commands
{
    /// <summary>
    /// A command to create a <see cref="ReturnStatement"/>.  
    /// </summary>
    [Export(typeof(IStatementCommand))]
    [CommandLocation("ControlFlow", 600)]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CreateReturnStatementCommand 
        : CreateStatementCommand<ReturnStatement>, IStatementContextCommand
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
        public CreateReturnStatementCommand(
            IProgrammingContext programmingContext,
            ISimulationControl simulationControl
        ) : base(
                programmingContext,
                simulationControl,
                "CreateReturnStatementCommand",
                "RETURN",
                null,
                IconNames.ReturnStatementIcon)
        {
        }

        /// <summary>
        /// Creates an instance of  <see cref="CreateReturnStatementCommand"/>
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
            return new CreateReturnStatementCommand(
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
            // Inserts a bare RETURN with the four-space indent the other inserted statements use.
            return "    RETURN";
        }
    }
}
