using System;

namespace BelneVel.UpdateManager.Commands.RolloutManager
{
    /// <summary>
    /// Command interface for opening the selected rollouts from dialog.
    /// </summary>
    public interface IOpenRolloutFromDialogCommand
    {
        /// <summary>
        /// Occurs when this instance changes.
        /// </summary>
        event EventHandler CanExecuteChanged;

        /// <summary>
        /// Returns a value indicating whether this instance can execute.
        /// </summary>
        /// <returns>A value indicating whether this instance can execute.</returns>
        bool CanExecute();

        /// <summary>
        /// Returns a value indicating whether this instance can execute the specified parameter.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns>A value indicating whether this instance can execute the specified parameter.</returns>
        bool CanExecute(object parameter);

        /// <summary>
        /// Executes this instance.
        /// </summary>
        void Execute();

        /// <summary>
        /// Executes the specified parameter.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        void Execute(object parameter);
    }
}
