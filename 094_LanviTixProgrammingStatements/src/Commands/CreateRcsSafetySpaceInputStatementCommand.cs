/*
 * Exports a shared command that adds an RCS safety space input statement and stamps it with the
 * name of the component that owns the robot controller. Creating the statement object goes through
 * the generic base class. This class only reports KRL creation as supported and sets the component
 * name after the base hook.
 */
using System.ComponentModel.Composition;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Programming.Statements.Commands.Krl;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;

namespace LanviTix.Programming.Statements.Commands
{
    /// <summary>
    /// Shares order 0 in the LogicVariables group with the RCS safety tool command.
    /// </summary>
    [CommandLocation(StatementCommandLocations.LogicVariables, 0)]
    [Export(typeof(IStatementCommand))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CreateRcsSafetySpaceInputStatementCommand
        : CreateStatementCommand<RcsSafetySpaceInputStatement>, IStatementContextCommand
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="CreateRcsSafetySpaceInputStatementCommand"/> class.
        /// </summary>
        /// <param name="programmingContext">The programming context of the item.</param>
        /// <param name="simulationControl">The simulation control.</param>
        [ImportingConstructor]
        public CreateRcsSafetySpaceInputStatementCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl)
            : base(programmingContext, simulationControl, nameof(CreateRcsSafetySpaceInputStatementCommand),
                   Resources.RcsSafetySpaceInputDisplayName, null, IconNames.RcsSafetySpaceInput)
        {
        }

        #endregion Constructors

        /// <summary>
        /// Returns a new instance for the other context, reusing this instance's simulation
        /// control.
        /// </summary>
        public IStatementContextCommand CreateForContext(IProgrammingContext context)
        {
            return new CreateRcsSafetySpaceInputStatementCommand(context, SimulationControl);
        }

        protected override bool IsKrlCreationSupported()
        {
            return true;
        }

        protected override void OnStatementCreated(RcsSafetySpaceInputStatement statement)
        {
            base.OnStatementCreated(statement);
            // Assigned after the base hook, so ComponentName always names the component owning the
            // statement's robot controller and replaces anything the base set.
            statement.ComponentName = statement.GetRobotController().Node.Component.Name;
        }
    }
}
