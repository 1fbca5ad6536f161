/*
 * Checks every machine name, local or from a team controller, and every base and tool name against
 * the 24-character limit. It logs at most one error for machines and one for frames, then throws
 * CancelException if either check failed.
 */
using System.Linq;
using BelneVel.CodeGeneration;
using BelneVel.CoreUtil.Logging;
using BelneVel.RoboTeam.CodeGeneration.ControllerModel;

namespace BelneVel.RoboTeam.CodeGeneration.Actions.ConfigDat
{
    /// <summary>
    /// Stops the build when a machine name or a tool or base name is longer than the 24 characters
    /// a KRL name may have.
    /// </summary>
    public class NameValidationAction : ICodeGenerationAction
    {
        private const int MaxNameLength = 24;

        public void Execute(Controller controller)
        {
            var log = new MessageLogger("General", "BelneVel.RoboTeam.Properties.Resources");
            // Machines of the team controllers are checked along with the local ones, so a
            // too-long name anywhere in the team cancels this controller's build.
            var machines = controller.Machines.Concat(controller.TeamConfiguration.TeamControllers.SelectMany(team => team.Machines));
            var valid = true;
            if (machines.Any(machine => machine.Name != null && machine.Name.Length > MaxNameLength))
            {
                log.AddError("CodeGenMachineNameTooLongError");
                valid = false;
            }
            if (controller.Bases.Concat(controller.Tools).Any(frame => frame.Name != null && frame.Name.Length > MaxNameLength))
            {
                log.AddError("CodeGenToolOrBaseNameToLong");
                valid = false;
            }
            // Both checks run before the throw, so a build with both problems logs both errors.
            if (!valid)
            {
                throw new CancelException();
            }
        }
    }
}
