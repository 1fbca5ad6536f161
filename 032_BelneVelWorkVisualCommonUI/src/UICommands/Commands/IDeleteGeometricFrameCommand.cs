using Syritia.ObjectStore;

using BelneVel.Atoms.Kinematic;

namespace BelneVel.WorkVisualCommonUI.UICommands.Commands
{
    /// <summary>
    /// Command to delete a <see cref="IGeometricFrame"/>.
    /// </summary>
    public interface IDeleteGeometricFrameCommand : ICommand
    {
        /// <summary>
        /// Executes the delete command. If this geometric frame deletion would collide with any other online controller instances,
        /// these instances will be deleted after a respective online access.
        /// </summary>
        /// <param name="geometricFrameToDelete">The <see cref="IGeometricFrame"/> that is to be deleted.</param>
        /// <returns>A value indicating whether <paramref name="geometricFrameToDelete"/> was actually removed.</returns>
        bool Execute(IGeometricFrame geometricFrameToDelete);
    }
}
