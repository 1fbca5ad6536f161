/*
 * Builds a MachineDescription from the configuration services for the machine. A robot gets
 * "ROBOT"; any other machine gets the ToString name of its external kinematic type, with no
 * renaming by position.
 */
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.RoboTeam.CodeGeneration
{
    public class DescriptionProvider83 : IMachineDescriptionProvider
    {
        private readonly IMadaServices madaServices;

        public DescriptionProvider83(IMadaServices madaServices)
        {
            this.madaServices = madaServices;
        }

        public MachineDescription GetDescription(IKinematicMachine machine)
        {
            // for KR C4 and higher component names are not changed
            var madaServicesKinematicObject = madaServices.GetKinematicMachineServices(machine);
            var description = new MachineDescription {MechType = madaServicesKinematicObject.IsRobot() ? "ROBOT" : madaServicesKinematicObject.GetExKinType().ToString()};
            return description;
        }
    }
}
