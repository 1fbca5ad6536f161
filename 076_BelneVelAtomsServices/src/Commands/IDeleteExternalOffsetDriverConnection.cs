using Syritia.ObjectStore;

using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Command to delete an <see cref="IExternalOffsetDriverConnection"/>
    /// </summary>
    public interface IDeleteExternalOffsetDriverConnection : ICommand
    {
        /// <summary>
        /// Executes the command
        /// </summary>
        /// <param name="frameReference"><see cref="IFrameReference"/> containing the <see cref="IExternalOffsetDriverConnection"/> which should be deleted</param>
        /// <param name="externalOffsetDriver"><see cref="IExternalOffsetDriver"/> containing the <see cref="IExternalOffsetDriverConnection"/> which should be deleted</param>
        void Execute(IFrameReference frameReference, IExternalOffsetDriver externalOffsetDriver);
    }
}
