/*
 * Exports a shared command that adds a Python statement tied to the robot's component. Both
 * creation paths resolve the component through the robot controller and take its first Python
 * script behavior, if one exists. The statement object stores the component and script names, and
 * the KRL path emits a ;@PYTHON comment line naming them.
 */
using System.ComponentModel.Composition;
using System.Linq;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Programming.Statements.Commands.Krl;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;

namespace LanviTix.Programming.Statements.Commands
{
    /// <summary>
    /// Order 70 in the Simulation group places it after the print command, which uses 50.
    /// </summary>
    [CommandLocation(StatementCommandLocations.Simulation, 70)]
    [Export(typeof(IStatementCommand))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class
        CreatePythonStatementCommand
        : CreateStatementCommand<PythonStatement>, IStatementContextCommand
    {
        #region Constructors
        /// <summary>
        /// Creates a new instance of the <see cref="CreatePythonStatementCommand"/> class.
        /// </summary>
        /// <param name="programmingContext">The programming context of the item.</param>
        /// <param name="simulationControl">The simulation control.</param>
        [ImportingConstructor]
        public CreatePythonStatementCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl)
            : base(programmingContext, simulationControl, nameof(CreatePythonStatementCommand),
                   Resources.PythonDisplayName, null, IconNames.PythonStatementIcon)
        {
        }

        #endregion Constructors

        /// <summary>
        /// Returns a new instance for the other context, reusing this instance's simulation
        /// control.
        /// </summary>
        public IStatementContextCommand CreateForContext(IProgrammingContext context)
        {
            return new CreatePythonStatementCommand(context, SimulationControl);
        }

        protected override void OnStatementCreated(PythonStatement statement)
        {
            // The component is looked up before the base hook runs, and the names are assigned
            // after it, so they replace anything the base hook sets.
            var component = statement.GetRobotController().Node.Component;
            base.OnStatementCreated(statement);
            statement.ComponentName = component.Name;
            // Only the first IPythonScript behavior is used. When there is none, ScriptName keeps
            // whatever value it already had.
            var python = component.Behaviors.OfType<TelveVo.Create3D.IPythonScript>().FirstOrDefault();
            if (python != null)
            {
                statement.ScriptName = python.Name;
            }
        }

        protected override bool IsKrlCreationSupported()
        {
            return true;
        }

        protected override string CreateKrlStatement(IKrlStatementCreationContext context)
        {
            var component = context.RobotController.Node.Component;
            var python = component.Behaviors.OfType<TelveVo.Create3D.IPythonScript>().FirstOrDefault();
            // For example, a component named Robot with a script named Main yields ";@PYTHON
            // Robot/Main"; without a script, only "Robot" follows the marker.
            if (python == null)
            {
                return $"   ;@PYTHON {component.Name}";
            }
            else
            {
                return $"   ;@PYTHON {component.Name}/{python.Name}";
            }

        }
    }
}
