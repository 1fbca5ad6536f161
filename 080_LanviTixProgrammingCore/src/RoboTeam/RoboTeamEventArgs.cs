namespace LanviTix.ProgrammingCore.RoboTeam
{
	using System;

	/// <summary>
	/// Event arguments for <see cref="ITeamMemberService"/> related events.
	/// </summary>
	public class RoboTeamEventArgs : EventArgs
	{
		/// <summary>
		/// Creates an instance of <see cref="RoboTeamEventArgs"/>.
		/// </summary>
		public RoboTeamEventArgs(IRoboTeam team)
		{
			// Null is accepted and shows as an empty team in ToString.
			Team = team;
		}

		/// <summary>
		/// Gets the affected team.
		/// </summary>
		public IRoboTeam Team { get; }

		/// <summary>
		/// Gets a string representation of the team event argument.
		/// </summary>
		public override string ToString()
		{
			return $"Team: {Team}";
		}
	}
}
