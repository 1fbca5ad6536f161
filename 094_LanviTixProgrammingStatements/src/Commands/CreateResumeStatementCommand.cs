using System.ComponentModel.Composition;
using LanviTix.ProgrammingCore;
using LanviTix.Programming.Statements.Commands.Krl;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;

namespace LanviTix.Programming.Statements.Commands
{
    /// <summary>
    /// A command to create a <see cref="ResumeStatement"/>.  
    /// </summary>
    [Export(typeof(IStatementCommand))]
    [CommandLocation("Interrupt", 610)]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CreateResumeStatementCommand 
        : CreateStatementCommand<ResumeStatement>, IStatementContextCommand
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
        public CreateResumeStatementCommand(
            IProgrammingContext programmingContext,
            ISimulationControl simulationControl
        ) : base(
            programmingContext,
            simulationControl,
            "CreateResumeStatementCommand",
            Resources.Resume,
            Resources.ResumeDescription,
            IconNames.ResumeStatementIcon)
        {
        }

        /// <summary>
        /// Creates an instance of  <see cref="CreateResumeStatementCommand"/>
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
            return new CreateResumeStatementCommand(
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
            // Inserts a bare RESUME with the same four-space indent as the other inserted
            // statements; it is listed under the interrupt group rather than control flow.
            return "    RESUME";
        }
    }
}
