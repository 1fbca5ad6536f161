/*
 * Exported as one shared code-generation detector, it describes a component's robot team as text
 * so that a change to the team changes the checksum. The text records the shared-pendant and
 * semaphore-restore flags and every kinematic active device of each member's controller. Each
 * device carries its pose in the world of this component's robot controller, rounded with
 * Round(0). Last come the team's semaphores, with master and member robots.
 */
namespace LanviTix.MadaService.CodeGenerationDetectors
{
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Text;
    using BelneVel.Atoms.KinematicMachine;
    using BelneVel.KrlInterpreter.MotionExecution;
    using ProgrammingCore;
    using ProgrammingCore.Conversion;
    using ProgrammingCore.RoboTeam;
    using TelveVo.Create3D;
    
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(ICodeGenerationDetector))]
    public class RoboTeamGenerationDetector : ICodeGenerationDetector
    {
        private readonly AtomsUtils.IAtomsResolver atomsResolver;

        [ImportingConstructor]
        public RoboTeamGenerationDetector(AtomsUtils.IAtomsResolver atomsResolver)
        {
            this.atomsResolver = atomsResolver;
        }

        public string Id => "RoboTeamGenerationDetector";

        public string GetCurrentGenerationChecksum(ISimComponent simComponent)
        {
            var robotController = simComponent.GetRobot()?.RobotController;
            var roboTeam = simComponent.GetRoboTeam();
            // A component lacking either a robot controller or a robot team yields an empty
            // checksum.
            if (roboTeam == null || robotController == null)
            {
                return string.Empty;
            }

            // 300 is only the starting capacity; the builder grows as needed.
            var roboTeamData = new StringBuilder(300);
            roboTeamData.Append($"SP:{roboTeam.SharedPendant}, RS:{roboTeam.SemaphoresRestore}, Members: {{");
            foreach (var member in roboTeam.GetMembers())
            {
                var deviceController = atomsResolver.GetDeviceController(member);
                // Only active devices that are kinematic machines are listed, each labelled Robot
                // or ExtKin.
                foreach (var activeDevice in deviceController.ActiveDevices.OfType<IKinematicMachine>())
                {
                    var device = atomsResolver.GetSimComponent(activeDevice);
                    var deviceTypeDisplayName = activeDevice.IsRobot ? "Robot" : "ExtKin";
                    roboTeamData.Append($"Controller: '{deviceController.DisplayName}', {deviceTypeDisplayName}: '{device.Name}' at {device.TransformationInRobotWorld(robotController).ToKrlFrame().Round(0)}");
                }
            }

            // Each semaphore appears as its name, its master's name and the names of its robots,
            // all separated by commas.
            roboTeamData.Append("}, Semaphores: {" +
            string.Join(", ", roboTeam.Semaphores.Select(semaphore => semaphore.Name +
                  ", Master: " + semaphore.Master.Name + ", Members: " +
                  string.Join(", ", semaphore.Robots.Select(r => r.Name)))) + "}");

            return roboTeamData.ToString();
        }
    }
}
