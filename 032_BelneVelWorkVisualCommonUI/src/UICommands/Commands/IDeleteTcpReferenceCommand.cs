using Syritia.ObjectStore;

using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.WorkVisualCommonUI.UICommands.Commands
{
    /// <summary>
    /// Command to delete a <see cref="ITcpReference"/>.
    /// </summary>
    public interface IDeleteTcpReferenceCommand : ICommand
    {
        /// <summary>
        /// Executes the delete command.
        /// </summary>
        /// <param name="referenceToDelete">The reference that is going to be deleted.</param>
        /// <returns>A value indicating whether <paramref name="referenceToDelete"/> was actually removed.</returns>
        bool Execute(ITcpReference referenceToDelete);
    }
}
