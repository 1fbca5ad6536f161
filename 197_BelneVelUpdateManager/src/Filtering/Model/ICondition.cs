using System.Collections.Generic;
using BelneVel.UpdateManager.MainWindow.ViewModel;

namespace BelneVel.UpdateManager.Filtering.Model
{
    /// <summary>
    /// Filters a list of targets.
    /// </summary>
    public interface ICondition
    {
        IEnumerable<TargetViewModel> Apply(IEnumerable<TargetViewModel> list);
    }
}
