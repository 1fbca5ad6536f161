using Syritia.ObjectStore;

using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.AtomsServices.Commands
{
    /// <summary>
    /// Command to delete an <see cref="IExternalOffsetDriver"/>
    /// </summary>
    public interface IDeleteExternalOffsetDriver : ICommand
    {
        /// <summary>
        /// Executes the command
        /// </summary>
        /// <param name="externalOffsetDriver">External offset driver which should be deleted</param>
        void Execute(IExternalOffsetDriver externalOffsetDriver);
    }
}
