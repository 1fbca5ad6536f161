using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Programming.Statements.Commands;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.TechnologyCore.Properties;

namespace LanviTix.Programming.TechnologyCore.Commands
{
	/// <summary>
	/// A command for creating a <see cref="MotionStatement"/> with motion type spl.
	/// </summary>
	[CommandLocation("Motion", 250)]
	public class CreateSplStatementCommand : CreateInlineFormMotionStatementCommand
	{
		/// <summary>
		/// Public so other code can refer to this command by its identifier.
		/// </summary>
		public static readonly string CommandIdentifier = "CreateSplCommand";

		/// <summary>
		/// Initializes a new instance of the <see cref="CreateSplStatementCommand"/> class.
		/// </summary>
		public CreateSplStatementCommand()
			: base(MotionStatementType.Spl, CommandIdentifier, "SPL", Resources.CreateSplMotion, IconNames.SplineStatementIcon)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CreateSplStatementCommand" /> class.
		/// </summary>
		/// <param name="programmingContext">The programming context.</param>
		/// <param name="simulationControl">The simulation control.</param>
		public CreateSplStatementCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl)
			: base(programmingContext, simulationControl, MotionStatementType.Spl, CommandIdentifier, "SPL", Resources.CreateSplMotion, IconNames.SplineStatementIcon)
		{
		}

		/// <summary>
		/// Create a new instance if this command which uses the provided <paramref name="context" />.
		/// </summary>
		/// <param name="context">The new context for the command.</param>
		/// <returns>A new action item instance.</returns>
		public override IStatementContextCommand CreateForContext(IProgrammingContext context)
		{
			// The copy keeps the simulation control and uses the given context; the motion type
			// stays Spl.
			return new CreateSplStatementCommand(context, SimulationControl);
		}
	}
}
