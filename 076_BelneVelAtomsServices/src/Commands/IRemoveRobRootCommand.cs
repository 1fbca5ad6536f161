using Syritia.ObjectStore;

using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Command to remove a rob root from a roboter
    /// </summary>
    public interface IRemoveRobRootCommand : ICommand
    {
        /// <summary>
        /// Gets or sets the roboter
        /// </summary>
        IKinematicMachine Roboter { get; set; }
        
        /// <summary>
        /// Executes the command
        /// </summary>
        /// <param name="roboter">
        /// Roboter from which the rob root should be removed
        /// </param>
        void Execute(IKinematicMachine roboter);
    }
}
