using Syritia.ObjectStore;

using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Command to add a rob root to a robot
    /// </summary>
    public interface IAddRobRootCommand : ICommand
    {
        /// <summary>
        /// The robot to which the rob root should be added
        /// </summary>
        IKinematicMachine Roboter { get; set; }

        /// <summary>
        /// The created <see cref="IKinematicMachine"/> representing the rob root
        /// </summary>
        IKinematicMachine RobRoot { get; set; }

        /// <summary>
        /// Executes the command
        /// </summary>
        /// <param name="roboter">
        /// The robot to which the rob root should be added
        /// </param>
        /// <param name="robRoot">
        /// The machine representing a rob root
        /// </param>
        void Execute(IKinematicMachine roboter, IKinematicMachine robRoot);
    }
}
