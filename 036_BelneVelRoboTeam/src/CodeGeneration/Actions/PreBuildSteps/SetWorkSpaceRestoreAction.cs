using BelneVel.Atoms.Device;
using BelneVel.RoboTeam.CodeGeneration.ControllerModel;

namespace BelneVel.RoboTeam.CodeGeneration.Actions.PreBuildSteps
{
    /// <summary>
    /// Takes the team's work space restore setting; a controller without a team restores none.
    /// </summary>
    public class SetWorkSpaceRestoreAction : ICodeGenerationAction
    {
        private readonly IRoboTeam team;

        public SetWorkSpaceRestoreAction(IRoboTeam team)
        {
            this.team = team;
        }

        public void Execute(Controller controller)
        {
            controller.TeamConfiguration.WorkspaceRestore = team != null && team.WorkspaceRestore;
        }
    }
}
