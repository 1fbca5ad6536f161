using Syritia.ObjectStore;

using BelneVel.Atoms.Kinematic;

namespace BelneVel.WorkVisualCommonUI.UICommands.Commands
{
    /// <summary>
    /// Command to delete a <see cref="IGeometricTcp"/>.
    /// </summary>
    public interface IDeleteTcpCommand : ICommand
    {
        /// <summary>
        /// Executes the delete command. If this geometric Tcp deletion would collide with any other online controller instances,
        /// these instances will be deleted after a respective online access.
        /// </summary>
        /// <param name="geometricTcpToDelete">The <see cref="IGeometricTcp"/> that is to be deleted.</param>
        /// <returns>A value indicating whether <paramref name="geometricTcpToDelete" /> was actually removed.</returns>
        bool Execute(IGeometricTcp geometricTcpToDelete);
    }
}
