using Syritia.ObjectStore;

using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.WorkVisualCommonUI.UICommands.Commands
{
    /// <summary>
    /// Command to delete a <see cref="IFrameReference"/>.
    /// </summary>
    public interface IDeleteFrameReferenceCommand : ICommand
    {
        /// <summary>
        /// Executes the command to delete the <paramref name="referenceToDelete"/>.
        /// </summary>
        /// <param name="referenceToDelete">The reference to be deleted.</param>
        /// <returns>Whether objects were deleted or not.</returns>
        bool Execute(IFrameReference referenceToDelete);
    }

}
