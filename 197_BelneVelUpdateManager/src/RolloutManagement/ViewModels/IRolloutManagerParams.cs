using BelneVel.UpdateManager.Commands;
using BelneVel.Update.ClientUtils.RolloutManagement;

namespace BelneVel.UpdateManager.RolloutManagement.ViewModels
{
    /// <summary>
    /// Parameters required to create the rollout from template view model.
    /// </summary>
    public interface IRolloutManagerParams
    {
        /// <summary>
        /// Gets the command mediator.
        /// </summary>
        ICommandMediator CommandMediator { get; }

        /// <summary>
        /// Gets the rollout manager.
        /// </summary>
        IRolloutManager RolloutManager { get; }

    }
}
