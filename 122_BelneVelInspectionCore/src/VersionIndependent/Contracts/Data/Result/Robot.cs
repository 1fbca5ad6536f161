/*
 * Report snapshot of a robot that keeps only its display name, built by Create from a kinematic
 * machine.
 */
using Atoms = BelneVel.Atoms.KinematicMachine;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Result
{
    public class Robot
    {
        public string Name
        {
            get; set;
        }

        internal static Robot Create(Atoms.KinematicMachine.IKinematicMachine source)
        {
            return new Robot
            {
                Name = source.DisplayName
            };
        }
    }
}
