/*
 * Builds a controller model for every other member of the local controller's team and appends it
 * to TeamConfiguration.TeamControllers. Each model is filled and registered with the SafetyFacade
 * in the same way as the local one. The resulting order is the one CoopKrcGenerationAction uses
 * for $COOP_KRC entries 2 onward, and the one AddMachinesAction walks.
 */
using System.Linq;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.RoboTeam.CodeGeneration.ControllerModel;
using BelneVel.RoboTeam.Interfaces;

namespace BelneVel.RoboTeam.CodeGeneration.Actions.PreBuildSteps
{
    /// <summary>
    /// Adds the other controllers of the local controller's RoboTeam, in the order of their cooperation
    /// index when a cooperation manager is there.
    /// </summary>
    public class AddTeamMembersAction : ICodeGenerationAction
    {
        private readonly IDomainObjectNameProvider nameProvider;
        private readonly IControllerFacade controllerFacade;
        private readonly SafetyFacade safetyFacade;
        private readonly ICooperationManager cooperationManager;

        public AddTeamMembersAction(IDomainObjectNameProvider nameProvider, IControllerFacade controllerFacade, SafetyFacade safetyFacade, ICooperationManager cooperationManager)
        {
            this.nameProvider = nameProvider;
            this.controllerFacade = controllerFacade;
            this.safetyFacade = safetyFacade;
            this.cooperationManager = cooperationManager;
        }

        public void Execute(Controller controller)
        {
            // Excludes the local device controller so it is not added as its own team member.
            var members = controllerFacade.GetTeamMembers(controller.DeviceController).Where(member => member != controller.DeviceController);
            if (cooperationManager != null)
            {
                // OrderBy is stable, so members with equal cooperation indexes keep the facade's
                // order; without a cooperation manager, the facade's order is used unchanged.
                members = members.OrderBy(member => cooperationManager.GetCooperationIndex(controller.DeviceController, member));
            }

            // ToList evaluates the filtered and ordered query once, before any model is built.
            foreach (var member in members.ToList())
            {
                var teamController = new Controller();
                ControllerModelBuilder.Fill(teamController, member, nameProvider, controllerFacade);
                safetyFacade.Register(teamController);
                controller.TeamConfiguration.TeamControllers.Add(teamController);
            }
        }
    }
}
