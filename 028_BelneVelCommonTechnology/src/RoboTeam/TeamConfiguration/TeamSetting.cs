namespace BelneVel.Common.Technology.RoboTeam.TeamConfiguration
{
    using System.Collections.Generic;
    using System.Linq;

    using BelneVel.Common.Technology.RoboTeam.Interfaces;

    /// <summary>
    /// The team configuration.
    /// </summary>
    public class TeamSetting : ITeamSetting
    {
        /// <summary>
        /// Gets or sets a value indicating whether is active.
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Gets or sets the local robot.
        /// </summary>
        public TeamMember LocalRobot { get; set; }

        /// <summary>
        /// Gets or sets the team count.
        /// </summary>
        public int TeamCount { get; set; }

        /// <summary>
        /// Gets or sets the team krcs.
        /// </summary>
        public List<TeamMember> TeamMembers { get; set; }

        /// <summary>
        /// The get team krc by name.
        /// </summary>
        /// <param name="robotName">
        /// The robot name.
        /// </param>
        /// <returns>
        /// The <see cref="TeamMember"/>.
        /// </returns>
        public TeamMember GetTeamMemberByName(string robotName)
        {
            // Names are matched case-insensitively, so "r2" finds R2; an unknown name returns
            // null.
            return this.TeamMembers.FirstOrDefault(tm => tm.RobName.ToLowerInvariant() == robotName.ToLowerInvariant());
        }

        /// <summary>
        /// The is team krc.
        /// </summary>
        /// <param name="robotName">
        /// The robot name.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool IsTeamMember(string robotName)
        {
            // This uses the same case-insensitive rule as GetTeamMemberByName, so a true result
            // means that lookup finds a member.
            foreach (var t in this.TeamMembers)
            {
                if (t.RobName.ToLowerInvariant() == robotName.ToLowerInvariant())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The member other than the local robot in a team of two; null in any other team.
        /// </summary>
        /// <returns>
        /// The <see cref="TeamMember"/>.
        /// </returns>
        public TeamMember GetPartnerOfTwoMemberTeam()
        {
            return this.TeamMembers.Count == 2 ? this.TeamMembers.FirstOrDefault(m => m != this.LocalRobot) : null;
        }
    }
}
