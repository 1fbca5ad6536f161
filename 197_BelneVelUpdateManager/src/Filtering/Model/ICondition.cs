using System.Collections.Generic;
using BelneVel.UpdateManager.MainWindow.ViewModel;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;

namespace BelneVel.UpdateManager.Filtering.Model
{
    /// <summary>
    /// Filters a list of targets.
    /// </summary>
    public interface ICondition
    {
        IEnumerable<TargetViewModel> Apply(IEnumerable<TargetViewModel> list);

        /// <summary>
        /// Whether one job of a rollout satisfies the condition.
        /// </summary>
        bool Evaluate(RolloutJobViewModel rolloutJob);
    }
}
