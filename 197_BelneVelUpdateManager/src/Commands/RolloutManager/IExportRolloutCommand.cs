using System;

namespace BelneVel.UpdateManager.Commands.RolloutManager
{
    /// <summary>
    /// Command interface for exporting a rollout.
    /// </summary>
    public interface IExportRolloutCommand
    {
        /// <summary>
        /// Occurs when this instance changes.
        /// </summary>
        event EventHandler CanExecuteChanged;

        /// <summary>
        /// Returns a value indicating whether this instance can execute the specified parameter.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns>A value indicating whether this instance can execute the specified parameter.</returns>
        bool CanExecute(object parameter);

        /// <summary>
        /// Executes the specified parameter.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        void Execute(object parameter);
    }
}
