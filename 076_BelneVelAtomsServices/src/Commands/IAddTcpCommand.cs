using Syritia.ObjectStore;

using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Command for adding a TCP to a <see cref="IPhysicalObject"/>.
    /// </summary>
    public interface IAddTcpCommand : ICommand
    {
        /// <summary>
        /// Executes the specified physical object.
        /// </summary>
        /// <param name="physicalObject">The physical object the tcp is added to.</param>
        /// <param name="tcpName">Name of the TCP.</param>
        /// <param name="frame">The frame (wrist TCP).</param>
        /// <param name="loadData">The <see cref="LoadData"/> of the TCP.</param>
        /// <returns>
        /// The created geometric tcp
        /// </returns>
        IGeometricTcp Execute(IPhysicalObject physicalObject, string tcpName, Frame frame, LoadData loadData);
    }
}
