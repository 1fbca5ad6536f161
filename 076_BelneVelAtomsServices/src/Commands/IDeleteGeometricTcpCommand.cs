using Syritia.ObjectStore;

using BelneVel.Atoms.Kinematic;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Command for deleting a geometric TCP.
    /// </summary>
    public interface IDeleteGeometricTcpCommand : ICommand
    {
        /// <summary>
        /// Executes the specified TCP.
        /// </summary>
        /// <param name="geometricTcp">The TCP.</param>
        /// <param name="deleteTcpreferences">If TRUE the found equal-tcp references are deleted.</param>
        void Execute(IGeometricTcp geometricTcp, bool deleteTcpreferences = true);
    }
}
