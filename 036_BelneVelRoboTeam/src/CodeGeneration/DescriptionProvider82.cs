/*
 * Maps a kinematic machine to the mechanism type string in a MachineDescription. Robots get
 * "ROBOT", and external kinematics get one of six fixed names chosen by their position among the
 * controller's non-robot devices. Undefined and every other type get an empty string. The external
 * name depends on the order of machine.Controller.ActiveDevices, so reordering that list renames
 * machines.
 */
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServicesInterfaces.KinematicMachineServices;

namespace BelneVel.RoboTeam.CodeGeneration
{
    public class DescriptionProvider82 : IMachineDescriptionProvider
    {
        public MachineDescription GetDescription(IKinematicMachine machine)
        {
            MachineDescription description = default(MachineDescription);
            KinematicType typeOfKinematic = KinematicMachineExtensions.GetTypeOfKinematic(machine);

            switch (typeOfKinematic)
            {
                case KinematicType.Undefined:
					description.MechType = string.Empty;
                    break;
                case KinematicType.Robot:
                    description.MechType = "ROBOT";
                    break;
                case KinematicType.ExternalKinematic:
                    // external kinematics
                    int index = 1;
                    // iterate through active devices  in KRC and find out if they are external kinematic, if so then calculate component index
                    foreach (var activeDevice in machine.Controller.ActiveDevices)
                    {
                        // Only devices that are kinematic machines and not robots advance the
                        // index, so a robot listed between two external axes does not shift their
                        // numbering.
                        IKinematicMachine deviceAsKinematic = activeDevice as IKinematicMachine;
                        if (deviceAsKinematic != null && deviceAsKinematic.GetTypeOfKinematic() != KinematicType.Robot)
                        {
                            // == on an interface type compares references, so only the same
                            // instance stops the count.
                            if(deviceAsKinematic == machine)
                            {
                                // component found
                                break;
                            }
                            index++;
                        }
                    }

                    // Example: if the machine is the third non-robot kinematic in the list, two
                    // earlier ones raised index from 1 to 3, giving "ECSYS". If the machine is
                    // never found, index ends at one more than the number of non-robot kinematics.
                    // Any index above 6 gives an empty name.
                    switch (index)
                    {
                        case 1:
                            description.MechType = "EASYS";
                            break;
                        case 2:
                            description.MechType = "EBSYS";
                            break;
                        case 3:
                            description.MechType = "ECSYS";
                            break;
                        case 4:
                            description.MechType = "EDSYS";
                            break;
                        case 5:
                            description.MechType = "EESYS";
                            break;
                        case 6:
                            description.MechType = "EFSYS";
                            break;
                        default:
                            description.MechType = string.Empty;
                            break;
                    }
                    break;
                default:
                    description.MechType = string.Empty;
                    break;
            }

            return description;
        }
    }
}
