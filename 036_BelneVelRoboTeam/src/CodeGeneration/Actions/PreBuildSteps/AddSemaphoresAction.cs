using BelneVel.RoboTeam.CodeGeneration.ControllerModel;

namespace BelneVel.RoboTeam.CodeGeneration.Actions.PreBuildSteps
{
    /// <summary>
    /// Adds the KRL names of the team's semaphores, the work spaces of the team, in their order.
    /// </summary>
    public class AddSemaphoresAction : ICodeGenerationAction
    {
        private readonly IDomainObjectNameProvider nameProvider;

        public AddSemaphoresAction(IDomainObjectNameProvider nameProvider)
        {
            this.nameProvider = nameProvider;
        }

        public void Execute(Controller controller)
        {
            var team = controller.DeviceController.Team;
            if (team == null)
            {
                return;
            }
            foreach (var semaphore in team.Semaphores)
            {
                controller.Workspaces.Add(nameProvider.GetName(semaphore));
            }
        }
    }
}
