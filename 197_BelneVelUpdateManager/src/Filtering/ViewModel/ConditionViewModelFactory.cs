using System.Collections.ObjectModel;
using JetBrains.Annotations;
using BelneVel.UpdateManager.Filtering.Model;

namespace BelneVel.UpdateManager.Filtering.ViewModel
{
    /// <summary>
    /// Builds new nodes of the filter tree.
    /// </summary>
    public static class ConditionViewModelFactory
    {
        /// <summary>
        /// A logical node without children.
        /// </summary>
        public static IConditionViewModel CreateLogicalCondition(LogicalOperators logicalOperator,
            [NotNull] IFilteringViewModel mainViewModel)
        {
            return new ConditionViewModel(new LogicalCondition(logicalOperator), mainViewModel,
                new ObservableCollection<IConditionViewModel>());
        }
    }
}
