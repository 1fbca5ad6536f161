/*
 * Turns each registered controller's project safety master and slaves into references between
 * controller models, resolved through SafetyFacade.Find. Only controllers the facade knows are
 * linked; CreateSafetyPathsAction then searches these links.
 */
using BelneVel.RoboTeam.CodeGeneration.ControllerModel;

namespace BelneVel.RoboTeam.CodeGeneration.Actions.PreBuildSteps
{
    /// <summary>
    /// Draws the project's safety master/slave relations between the registered controllers; relations to
    /// controllers outside the team are left out.
    /// </summary>
    public class InitSafetyRelationsAction : ICodeGenerationAction
    {
        private readonly SafetyFacade safetyFacade;

        public InitSafetyRelationsAction(SafetyFacade safetyFacade)
        {
            this.safetyFacade = safetyFacade;
        }

        public void Execute(Controller controller)
        {
            foreach (var teamController in safetyFacade.Controllers)
            {
                var safety = teamController.SafetyConfiguration;
                // The master is set before the slave null check, so a controller without slaves
                // still gets its master.
                safety.Master = safetyFacade.Find(teamController.DeviceController.SafetyMaster);
                // Clearing first means a rerun does not add slaves twice.
                safety.Slaves.Clear();
                if (teamController.DeviceController.SafetySlaves == null)
                {
                    continue;
                }

                foreach (var slave in teamController.DeviceController.SafetySlaves)
                {
                    var slaveController = safetyFacade.Find(slave);
                    // Slaves that Find does not resolve are skipped.
                    if (slaveController != null)
                    {
                        safety.Slaves.Add(slaveController);
                    }
                }
            }
        }
    }
}
