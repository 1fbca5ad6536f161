using System.Windows.Input;

namespace BelneVel.UpdateManager.Commands.RolloutManager
{
    /// <summary>
    /// Factory interface for creating import rollout commands.
    /// </summary>
    public interface IImportRolloutCommandFactory
    {
        /// <summary>
        /// Creates this instance.
        /// </summary>
        /// <returns>The import rollout command.</returns>
        ICommand Create();
    }
}
