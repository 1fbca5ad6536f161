namespace BelneVel.UpdateManager.Commands.RolloutManager
{
    /// <summary>
    /// Command interface for importing a rollout.
    /// </summary>
    public interface IImportRolloutCommand
    {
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
