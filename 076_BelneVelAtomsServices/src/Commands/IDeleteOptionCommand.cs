using Syritia.ObjectStore;

using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.OptionHandling.CommandBehavior;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Delete option command.
    /// </summary>
    public interface IDeleteOptionCommand : ICommand
    {
        /// <summary>
        /// Execute the command.
        /// </summary>
        /// <param name="option">
        /// The option to delete.
        /// </param>
        void Execute(IOptionDescription option);

        /// <summary>
        /// Execute the command (delete option) with specific behaviour.
        /// </summary>
        /// <param name="option">
        /// The option to delete.
        /// </param>
        /// <param name="behaviour">
        /// The additional behaviour.
        /// </param>
        void Execute(IOptionDescription option, IDeleteOptionCommandBehavior behaviour);
    }
}
