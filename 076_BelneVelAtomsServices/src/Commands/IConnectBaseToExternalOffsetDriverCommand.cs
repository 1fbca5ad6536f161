using Syritia.ObjectStore;

using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Command to connect an <see cref="IKinematicMachine"/> with an <see cref="IExternalOffsetDriver"/>
    /// </summary>
    public interface IConnectBaseToExternalOffsetDriverCommand : ICommand
    {
        /// <summary>
        /// Executes the command
        /// </summary>
        /// <param name="frameReference">Frame of the base which should be connected with the external offset driver</param>
        /// <param name="externalOffsetDriver">The external offset driver the base should be connected to</param>
        /// <param name="offset">Offset of the base to the external offset driver</param>
        /// <returns>Created <see cref="IExternalOffsetDriverConnection">External offset driver connection</see></returns>
        IExternalOffsetDriverConnection Execute(IFrameTcpBaseReference frameReference, IExternalOffsetDriver externalOffsetDriver, double offset);
    }
}
