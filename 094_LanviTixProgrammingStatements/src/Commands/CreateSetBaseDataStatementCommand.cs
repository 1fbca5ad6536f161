using System.ComponentModel.Composition;
using LanviTix.ProgrammingCore;
using LanviTix.Programming.Statements.Commands.Krl;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;
using TelveVo.Create3D;

namespace LanviTix.Programming.Statements.Commands
{
    /// <summary>
    /// A command to create an <see cref="SetBaseDataStatement"/> and insert it 
    /// into the sim program.
    /// </summary>
    [Export(typeof(IStatementCommand))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [CommandLocation("LogicVariables", 350)]
    public class CreateSetBaseDataStatementCommand 
        : CreateStatementCommand<SetBaseDataStatement>, IStatementContextCommand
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
        public CreateSetBaseDataStatementCommand(
            IProgrammingContext programmingContext,
            ISimulationControl simulationControl
        ) : base(
                programmingContext, 
                simulationControl,
                "CreateSetBaseDataStatementCommand",
                Resources.SetBaseData,
                Resources.SetBaseDataDescription,
                IconNames.SetBaseDataStatementIcon)
        {
        }

        /// <summary>
        /// Creates an instance of  <see cref="CreateSetBaseDataStatementCommand"/>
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
            return new CreateSetBaseDataStatementCommand(
                context, 
                SimulationControl);
        }

        /// <inheritdoc />
        protected override void OnStatementCreated(SetBaseDataStatement statement)
        {
            // New base data statements start at index 1, matching the BASE_DATA[1] text inserted
            // in the source editor.
            statement.Index = 1;
            base.OnStatementCreated(statement);

        }

        /// <inheritdoc/>
        protected override bool IsKrlCreationSupported()
        {
            return true;
        }

        /// <inheritdoc/>
        protected override string CreateKrlStatement(IKrlStatementCreationContext context)
        {
            // Inserts an assignment to BASE_DATA[1] with sample values for the X, Y, Z, A, B and C
            // components that the user is expected to edit.
            return "    BASE_DATA[1]={X 1, Y 2, Z 3, A 4, B 5, C 6}";
        }
    }
}
