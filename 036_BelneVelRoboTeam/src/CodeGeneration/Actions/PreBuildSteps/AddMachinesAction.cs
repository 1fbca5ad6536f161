/*
 * Attaches to the local controller model and to each team controller model the machines its device
 * controller drives, giving each machine a root frame from measurement data. Team controllers are
 * handled only if they are already in TeamConfiguration, so AddTeamMembersAction has to run first
 * for their machines to appear.
 */
using BelneVel.Atoms.Kinematic;
using BelneVel.RoboTeam.CodeGeneration.ControllerModel;
using BelneVel.RoboTeam.Interfaces;

namespace BelneVel.RoboTeam.CodeGeneration.Actions.PreBuildSteps
{
    /// <summary>
    /// Adds the machines of the local controller and of each team controller, each with its
    /// measured root frame.
    /// </summary>
    public class AddMachinesAction : ICodeGenerationAction
    {
        private readonly RoboTeamMachinesService machinesService;
        private readonly IMeasurementDataAccessor measurementDataAccessor;

        public AddMachinesAction(RoboTeamMachinesService machinesService, IMeasurementDataAccessor measurementDataAccessor)
        {
            this.machinesService = machinesService;
            this.measurementDataAccessor = measurementDataAccessor;
        }

        public void Execute(Controller controller)
        {
            AddMachines(controller);
            foreach (var teamController in controller.TeamConfiguration.TeamControllers)
            {
                AddMachines(teamController);
            }
        }

        private void AddMachines(Controller controller)
        {
            foreach (var machine in machinesService.GetMachines(controller.DeviceController))
            {
                // A machine without measurement data gets Frame.Zero as its root instead of null.
                machine.Root = measurementDataAccessor.GetMeasurementData(machine.KinematicMachine) ?? Frame.Zero;
                // Machines are appended without clearing, so running the action twice lists each
                // machine twice.
                controller.Machines.Add(machine);
            }
        }
    }
}
