using System.ComponentModel.Composition;
using System.Linq;
using LanviTix.ProgrammingCore;
using LanviTix.Programming.Statements.Commands.Krl;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;

namespace LanviTix.Programming.Statements.Commands
{
    /// <summary>
    /// A command to create an <see cref="SetSimulationViewStatement"/> and 
    /// insert it into the sim program. 
    /// </summary>
    [Export(typeof(IStatementCommand))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [CommandLocation("Simulation", 90)]
    public class CreateSetSimulationViewStatementCommand 
        : CreateStatementCommand<SetSimulationViewStatement>, IStatementContextCommand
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
        public CreateSetSimulationViewStatementCommand(
            IProgrammingContext programmingContext,
            ISimulationControl simulationControl
        ) : base(
            programmingContext, 
            simulationControl,
            "CreateSetSimulationViewStatementCommand",
            Resources.SetSimulationViewDisplayName,
            null,
            IconNames.SetSimulationViewStatementIcon)
        {
        }

        /// <summary>
        /// Creates an instance of  <see cref="CreateSetSimulationViewStatementCommand"/>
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
            return new CreateSetSimulationViewStatementCommand(
                context,
                SimulationControl);
        }

        /// <inheritdoc/>
        protected override bool IsKrlCreationSupported()
        {
            return true;
        }

        /// <inheritdoc/>
        protected override string CreateKrlStatement(IKrlStatementCreationContext context)
        {
            // The first 3D view of the world supplies the view name, and "View" is used when there
            // are no views.
            var firstView3D = Application.World.Views.FirstOrDefault();
            string name = firstView3D?.Name ?? "View";
            // The semicolon makes this a comment line in the robot language, so the view switch is
            // carried as an annotation that also holds the /animate option.
            return $"   ;@SETSIMULATIONVIEW_C {name} /animate";
        }
    }
}
