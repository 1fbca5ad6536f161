/*
 * Turns each kinematic machine among a device controller's active devices into a Machine model
 * with its id, name and mechanical type; other active devices are ignored. The root frame is left
 * unset here, and AddMachinesAction fills it from measurement data.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.RoboTeam.CodeGeneration.ControllerModel;
using BelneVel.RoboTeam.Interfaces;

namespace BelneVel.RoboTeam.CodeGeneration.Actions.PreBuildSteps
{
    /// <summary>
    /// Describes the kinematic machines a controller drives, in the order of its active devices.
    /// </summary>
    public class RoboTeamMachinesService
    {
        private readonly IDomainObjectNameProvider nameProvider;
        private readonly IDomainObjectProvider domainObjectProvider;
        private readonly IMachineDescriptionProvider machineDescriptionProvider;

        public RoboTeamMachinesService(IDomainObjectNameProvider nameProvider, IDomainObjectProvider domainObjectProvider, IMachineDescriptionProvider machineDescriptionProvider)
        {
            this.nameProvider = nameProvider;
            this.domainObjectProvider = domainObjectProvider;
            this.machineDescriptionProvider = machineDescriptionProvider;
        }

        public IEnumerable<Machine> GetMachines(IDeviceController deviceController)
        {
            // ToList creates the Machine objects once per call, so enumerating the result again
            // returns the same objects.
            return deviceController.ActiveDevices.OfType<IKinematicMachine>().Select(machine => new Machine
            {
                KinematicMachine = machine,
                Id = domainObjectProvider.GetId(machine),
                Name = nameProvider.GetName(machine),
                MechType = machineDescriptionProvider.GetDescription(machine).MechType
            }).ToList();
        }
    }
}
