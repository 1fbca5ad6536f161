using LanviTix.ProgrammingCore;
using LanviTix.Programming.Statements.Commands;
using Landalia.TechnologyCore.InlineForms;

namespace LanviTix.Programming.TechnologyCore.Commands
{
	/// <summary>
	/// Command responsible for creating a RemoteStatementInlineForm.
	/// </summary>
	[AssociatedTechnology("BasisTech")]
	[CommandLocation("RoboTeam", 500)]
	public class CreateRemoteStartStatementCommand : CreateRoboTeamStatementCommand<RemoteStartInlineForm>, IStatementContextCommand
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CreateRemoteStartStatementCommand" /> class.
		/// </summary>
		public CreateRemoteStartStatementCommand()
			: base("CreateRemoteStartStatementCommand", "Remote Start", string.Empty, string.Empty)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CreateRemoteStartStatementCommand" /> class.
		/// </summary>
		/// <param name="programmingContext">The programming context.</param>
		/// <param name="simulationControl">The simulation control.</param>
		public CreateRemoteStartStatementCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl)
			: base(programmingContext, simulationControl, "CreateRemoteStartStatementCommand", "Remote Start", string.Empty, string.Empty)
		{
		}

		/// <summary>
		/// Create a new instance if this command which uses the provided <paramref name="context" />.
		/// </summary>
		/// <param name="context">The new context for the command.</param>
		/// <returns>
		/// A new action item instance.
		/// </returns>
		public IStatementContextCommand CreateForContext(IProgrammingContext context)
		{
			// The copy keeps this instance's simulation control and swaps only the programming
			// context, so a context-bound command shares the same simulation as its template.
			return new CreateRemoteStartStatementCommand(context, SimulationControl);
		}

		protected override string GetIdentifier()
		{
			// The identifier picks which BasisTech inline form the shared base creates, for both
			// the statement and the controller code.
			return RemoteStartInlineForm.Identifier;
		}
	}
}
