using Syritia.ObjectStore;

using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.WorkVisualCommonUI.UICommands.Commands
{
    /// <summary>
    /// Command to delete a <see cref="IPhysicalObject"/>.
    /// </summary>
    public interface IDeletePhysicalObjectCommand : ICommand
    {
        /// <summary>
        /// Executes the delete command.
        /// </summary>
        /// <param name="physicalObject">The <see cref="IPhysicalObject"/> that is to be deleted.</param>
        /// <returns>A value indicating whether <paramref name="physicalObject"/> was actually removed.</returns>
        bool Execute(IPhysicalObject physicalObject);
    }
}
