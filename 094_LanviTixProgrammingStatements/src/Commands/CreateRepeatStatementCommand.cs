using System.ComponentModel.Composition;
using LanviTix.ProgrammingCore;
using LanviTix.Programming.Statements.Commands.Krl;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Properties;
using TelveVo.Create3D;

namespace LanviTix.Programming.Statements.Commands
{
    /// <summary>
    /// A command to create a <see cref="RepeatStatement"/>.  
    /// </summary>
    [Export(typeof(IStatementCommand))]
    [CommandLocation("Loops", 300)]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CreateRepeatStatementCommand 
        : CreateStatementCommand<RepeatStatement>, IStatementContextCommand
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
        public CreateRepeatStatementCommand(
            IProgrammingContext programmingContext,
            ISimulationControl simulationControl
        ) : base(
            programmingContext,
            simulationControl,
            "CreateRepeatStatement",
            Resources.Repeat,
            Resources.RepeatDescription,
            IconNames.RepeatStatementIcon)
        {
        }

        /// <summary>
        /// Creates an instance of  <see cref="CreateRepeatStatementCommand"/>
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
            return new CreateRepeatStatementCommand(context, SimulationControl);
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
            // Inserts an empty REPEAT block whose UNTIL TRUE condition ends the loop after one
            // pass; the four-space indent matches the other inserted statements, and the CRLF line
            // break splits it over two lines.
            return "    REPEAT\r\n    UNTIL TRUE";
        }
    }
}
