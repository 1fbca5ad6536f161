using LanviTix.ProgrammingCore;
using LanviTix.Programming.Statements.Commands;
using Landalia.TechnologyCore.InlineForms;

namespace LanviTix.Programming.TechnologyCore.Commands
{
	/// <summary>
	/// Command responsible for creating a RemoteStatementInlineForm.
	/// </summary>
	[AssociatedTechnology("BasisTech")]
	[CommandLocation("RoboTeam", 600)]
	public class CreateRemoteWaitStatementCommand : CreateRoboTeamStatementCommand<RemoteWaitInlineForm>, IStatementContextCommand
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CreateRemoteWaitStatementCommand" /> class.
		/// </summary>
		public CreateRemoteWaitStatementCommand()
			: base("CreateRemoteWaitStatementCommand", "Remote Wait", null, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CreateRemoteWaitStatementCommand" /> class.
		/// </summary>
		/// <param name="programmingContext">The programming context.</param>
		/// <param name="simulationControl">The simulation control.</param>
		public CreateRemoteWaitStatementCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl)
			: base(programmingContext, simulationControl, "CreateRemoteWaitStatementCommand", "Remote Wait", null, null)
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
			// context.
			return new CreateRemoteWaitStatementCommand(context, SimulationControl);
		}

		protected override string GetIdentifier()
		{
			// Selects the remote-wait inline form; the constructors pass null description and
			// icon, unlike the empty strings used for remote start.
			return RemoteWaitInlineForm.Identifier;
		}
	}
}
