using System.Windows.Input;

namespace BelneVel.UpdateManager.Commands.RolloutManager
{
    /// <summary>
    /// Factory interface for creating export rollout commands.
    /// </summary>
    public interface IExportRolloutCommandFactory
    {
        /// <summary>
        /// Creates this instance.
        /// </summary>
        /// <returns>The export rollout command.</returns>
        ICommand Create();
    }
}
