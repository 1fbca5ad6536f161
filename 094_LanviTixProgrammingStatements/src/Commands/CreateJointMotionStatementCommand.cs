/*
 * Exports a shared statement command that creates PTP expert motions. It adds nothing beyond
 * constructor arguments. The motion base class receives MotionStatementType.Ptp, and that value
 * decides which statement is initialized and which spline path element type is supported (SPTP).
 * It also decides whether the emitted KRL keyword is PTP or SPTP.
 */
using System.ComponentModel.Composition;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;

namespace LanviTix.Programming.Statements.Commands
{
    /// <summary>
    /// Order 100 within ExpertSingle places it before the linear command, which uses 110.
    /// </summary>
    [CommandLocation(StatementCommandLocations.ExpertSingle, 100)]
    [Export(typeof(IStatementCommand))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CreateJointMotionStatementCommand
        : CreateMotionStatementCommand
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="CreateJointMotionStatementCommand"/> class.
        /// </summary>
        /// <param name="programmingContext">The programming context of the item.</param>
        /// <param name="simulationControl">The simulation control.</param>
        [ImportingConstructor]
        public CreateJointMotionStatementCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl)
            : base(programmingContext, simulationControl, MotionStatementType.Ptp, "CreateJointMotionStatement",
                   Resources.PtpExpert, Resources.CreatePtpMotion, IconNames.JointExpertStatementIcon)
        {
        }

        #endregion Constructors

        /// <summary>
        /// Builds a new command bound to the given context and carries over this instance's
        /// simulation control, so the copy works on the same simulation.
        /// </summary>
        public override IStatementContextCommand CreateForContext(IProgrammingContext context)
        {
            return new CreateJointMotionStatementCommand(context, SimulationControl);
        }
    }
}
