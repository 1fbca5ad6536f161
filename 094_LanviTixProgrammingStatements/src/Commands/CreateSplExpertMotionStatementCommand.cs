using System.ComponentModel.Composition;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;

namespace LanviTix.Programming.Statements.Commands
{
    /// <summary>
    /// A command to create an <see cref="SplMotionStatement"/> and insert it 
    /// into the sim program.
    /// </summary>
    [Export(typeof(IStatementCommand))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [CommandLocation("ExpertSingle", 130)]
    public class CreateSplExpertMotionStatementCommand 
        : CreateMotionStatementCommand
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
        public CreateSplExpertMotionStatementCommand(
            IProgrammingContext programmingContext,
            ISimulationControl simulationControl
        ) : base(
                programmingContext, 
                simulationControl,
                MotionStatementType.Spl,
                "CreateSplExpertMotionStatementCommand",
                Resources.SplExpert,
                Resources.CreateSplMotion,
                IconNames.SplineExpertStatementIcon)
        {
        }

        /// <summary>
        /// Creates an instance of  <see cref="CreateSplExpertMotionStatementCommand"/>
        /// for the specified programming environment.
        /// </summary>
        /// <param name="context">
        /// An instance of <see cref="IProgrammingContext"/>.  
        /// This parameter cannot be null.
        /// </param>
        /// <returns>
        /// The command instance for the specified environment.
        /// </returns>
        public override IStatementContextCommand CreateForContext(IProgrammingContext context)
        {
            // The copy gets the given context but reuses this instance's simulation control, so
            // all copies follow the same simulation state while teaching into their own
            // environment.
            return new CreateSplExpertMotionStatementCommand(
                context,
                SimulationControl);
        }
    }
}
