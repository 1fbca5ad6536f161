using Syritia.ObjectStore;

using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.WorkVisualCommonUI.UICommands.Commands
{
    /// <summary>
    /// Command to delete an <see cref="IExternalOffsetDriver"/> with user dialogs.
    /// </summary>
    public interface IDeleteExternalOffsetDriverWithDialog : ICommand
    {
        /// <summary>
        /// Executes the command to delete an <see cref="IExternalOffsetDriver"/> with user dialogs.
        /// </summary>
        /// <param name="externalOffsetDriver">The <see cref="IExternalOffsetDriver"/> to be deleted.</param>
        void Execute(IExternalOffsetDriver externalOffsetDriver);
    }
}
