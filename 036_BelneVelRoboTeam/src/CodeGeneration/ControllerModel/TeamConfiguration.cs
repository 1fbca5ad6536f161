using System.Collections.Generic;
using BelneVel.AtomsServices.ExtensionMethods;

namespace BelneVel.RoboTeam.CodeGeneration.ControllerModel
{
    /// <summary>
    /// The controller's RoboTeam: its cooperation mode and the other controllers of the team.
    /// </summary>
    public class TeamConfiguration
    {
        public TeamConfiguration()
        {
            TeamControllers = new List<Controller>();
        }

        public RoboTeamCooperationMode CooperationMode { get; set; }

        public bool IsTeamMember { get; set; }

        /// <summary>Whether the controllers restore their work spaces at start.</summary>
        public bool WorkspaceRestore { get; set; }

        public IList<Controller> TeamControllers { get; private set; }
    }
}
