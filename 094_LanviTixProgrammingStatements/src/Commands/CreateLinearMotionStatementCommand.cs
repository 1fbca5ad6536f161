/*
 * Exports a shared statement command that creates LIN expert motions. It adds nothing beyond
 * constructor arguments. The motion base class receives MotionStatementType.Lin, and that value
 * decides which statement is initialized and which spline path element type is supported (SLIN).
 * It also decides whether the emitted KRL keyword is LIN or SLIN.
 */
using System.ComponentModel.Composition;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;

namespace LanviTix.Programming.Statements.Commands
{
    /// <summary>
    /// Order 110 within ExpertSingle places it after the joint command, which uses 100.
    /// </summary>
    [CommandLocation(StatementCommandLocations.ExpertSingle, 110)]
    [Export(typeof(IStatementCommand))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CreateLinearMotionStatementCommand
        : CreateMotionStatementCommand
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="CreateLinearMotionStatementCommand"/> class.
        /// </summary>
        /// <param name="programmingContext">The programming context of the item.</param>
        /// <param name="simulationControl">The simulation control.</param>
        [ImportingConstructor]
        public CreateLinearMotionStatementCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl)
            : base(programmingContext, simulationControl, MotionStatementType.Lin, "CreateLinearMotionStatement",
                   Resources.LinExpert, Resources.CreateLinMotion, IconNames.LinExpertStatementIcon)
        {
        }

        #endregion Constructors

        /// <summary>
        /// Builds a new command bound to the given context and carries over this instance's
        /// simulation control, so the copy works on the same simulation.
        /// </summary>
        public override IStatementContextCommand CreateForContext(IProgrammingContext context)
        {
            return new CreateLinearMotionStatementCommand(context, SimulationControl);
        }
    }
}
