/*
 * Shortcuts for reaching kinematic services through a Mada services factory. The first gets the
 * kinematic relations resolver for a machine through the services of the machine's controller. The
 * second asks that resolver for GetFirstKinematicBetweenWorldAnd and returns whatever it yields.
 */
using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.CellConfiguration.ViewModel
{
    public static class CellConfigurationExtensions
    {
        public static IKinematicRelationsResolver GetKinematicRelationsResolver(this IMadaServicesFactory madaServicesFactory, IKinematicMachine machine)
        {
            return madaServicesFactory.GetMadaServices(machine.Controller).GetKinematicMachineServices(machine).GetKinematicRelationsResolver();
        }

        public static IKinematicMachine GetRobRootKinematic(this IMadaServicesFactory madaServicesFactory, IKinematicMachine machine)
        {
            return madaServicesFactory.GetKinematicRelationsResolver(machine).GetFirstKinematicBetweenWorldAnd();
        }
    }
}
