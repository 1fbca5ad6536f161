/*
 * Declares a filter that turns one TargetViewModel into a non-null sequence of strings and exposes
 * its FilteringCriteria.
 */
using JetBrains.Annotations;

namespace BelneVel.UpdateManager.Filtering.Model.Filterers
{
    public interface IFilterer
    {
        [NotNull]
        System.Collections.Generic.IEnumerable<string> ApplyFilter([NotNull] MainWindow.ViewModel.TargetViewModel controller);

        FilteringCriteria Criteria { get; }
    }
}
