using Syritia.ObjectStore;

using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Delete kinematic machine.
    /// </summary>
    public interface IDeleteKinematicMachineCommand : ICommand
    {
        /// <summary>
        /// Current kinematic machine
        /// </summary>
        IKinematicMachine Machine { get; set; }

        /// <summary>
        /// Executes the command
        /// </summary>
        /// <param name="kinematicMachine">
        /// Machine to delete.
        /// </param>
        void Execute(IKinematicMachine kinematicMachine);
    }
}
