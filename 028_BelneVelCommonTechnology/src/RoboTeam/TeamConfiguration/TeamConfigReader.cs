/*
 * Builds a TeamSetting from controller variables. Members are read by index from 1 to 16, and the
 * scan stops at the first empty name, so a gap ends the team. The team is active only when
 * $motioncoop is set and there is more than one member. The first member becomes the local robot
 * when $motioncoop or $progcoop is set and there are at least two members; otherwise LocalRobot
 * stays unset.
 */
namespace BelneVel.Common.Technology.RoboTeam.TeamConfiguration
{
    using System.Collections.Generic;

    using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces;
    using BelneVel.Common.Technology.RoboTeam.Interfaces;

    /// <summary>
    /// The team config reader.
    /// </summary>
    public class TeamConfigReader : ITeamConfigReader
    {
        /// <summary>
        /// The variables.
        /// </summary>
        private readonly IVariableProvider variables;

        /// <summary>
        /// Initializes a new instance of the <see cref="TeamConfigReader"/> class.
        /// </summary>
        /// <param name="variables">
        /// The variables.
        /// </param>
        public TeamConfigReader(IVariableProvider variables)
        {
            this.variables = variables;
        }

        /// <summary>
        /// The read configuration.
        /// </summary>
        /// <returns>
        /// The <see cref="ITeamSetting"/>.
        /// </returns>
        public ITeamSetting ReadConfiguration()
        {
            TeamSetting teamConfiguration = new TeamSetting { TeamMembers = new List<TeamMember>(16) };

            for (int i = 1; i <= 16; ++i)
            {
                // Quotes and surrounding spaces are stripped, so a name holding only quotes counts
                // as empty and ends the scan.
                string name = this.variables.GetVariable<string>($"$COOP_KRC[{i}].NAME[]").Replace("\"", string.Empty).Trim();
                if (string.IsNullOrEmpty(name))
                {
                    break;
                }

                string ip = this.variables.GetVariable<string>($"$COOP_KRC[{i}].IP_ADDR[]")?.Replace("\"", string.Empty).Trim() ?? string.Empty;
                if (string.IsNullOrWhiteSpace(ip))
                {
                    // A member without an address gets a label built from its index and name
                    // instead, for example index 2 named ROB2 gives "2 - ROB2".
                    ip = $"{i} - {name}";
                }

                // The index also fixes the member's RobName R{i} and its bit 2^(i-1), for example
                // i = 3 gives R3 and bit 4.
                teamConfiguration.TeamMembers.Add(new TeamMember(name, i, ip));
            }

            var teamConfigured = this.GetBoolVariable("$motioncoop");
            teamConfiguration.IsActive = teamConfigured && teamConfiguration.TeamMembers.Count > 1;

            if (teamConfigured || this.GetBoolVariable("$progcoop"))
            {
                if (teamConfiguration.TeamMembers.Count > 1)
                {
                    teamConfiguration.LocalRobot = teamConfiguration.TeamMembers[0];   // Always R1 is the local robot
                }
            }

            // TeamCount is the number of members read before the first empty name.
            teamConfiguration.TeamCount = teamConfiguration.TeamMembers.Count;
            return teamConfiguration;
        }

        private bool GetBoolVariable(string variableName)
        {
            // A variable that does not exist reads as false without being queried.
            return this.variables.VariableExists(variableName) && this.variables.GetBoolVariable(variableName);
        }
    }
}
