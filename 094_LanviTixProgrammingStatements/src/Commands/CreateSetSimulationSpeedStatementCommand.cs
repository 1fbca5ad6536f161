using System.ComponentModel.Composition;
using LanviTix.ProgrammingCore;
using LanviTix.Programming.Statements.Commands.Krl;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;

namespace LanviTix.Programming.Statements.Commands
{
    /// <summary>
    /// A command to create an <see cref="SetSimulationSpeedStatement"/> and 
    /// insert it into the sim program. 
    /// </summary>
    [Export(typeof(IStatementCommand))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [CommandLocation("Simulation", 60)]
    public class CreateSetSimulationSpeedStatementCommand 
        : CreateStatementCommand<SetSimulationSpeedStatement>, IStatementContextCommand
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
        public CreateSetSimulationSpeedStatementCommand(
            IProgrammingContext programmingContext,
            ISimulationControl simulationControl
        ) : base(
                programmingContext,
                simulationControl,
                "CreateSetSimulationSpeedStatementCommand",
                Resources.SetSimulationSpeedDisplayName,
                null,
                IconNames.SetSimulationSpeedStatementIcon)
        {
        }

        /// <summary>
        /// Creates an instance of  <see cref="CreateSetSimulationSpeedStatementCommand"/>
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
            return new CreateSetSimulationSpeedStatementCommand(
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
            // The semicolon makes this a comment line in the robot language, so the speed
            // instruction is carried as an annotation with a default factor of 1.0; it is indented
            // three spaces, not four.
            return "   ;@SETSIMULATIONSPEED_C 1.0";
        }
    }
}
