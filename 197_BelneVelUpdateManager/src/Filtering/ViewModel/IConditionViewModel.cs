/*
 * Describes one node of a condition tree for the UI. It holds a non-null ICondition, a non-null
 * observable child collection and an optional parent, tracks checked, enabled and validity state,
 * and can swap in another node through ChangeNode.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BelneVel.UpdateManager.Filtering.Model;
using JetBrains.Annotations;
using BelneVel.UpdateManager.MainWindow.ViewModel;

namespace BelneVel.UpdateManager.Filtering.ViewModel
{
    public interface IConditionViewModel
    {
        [NotNull]
        ObservableCollection<IConditionViewModel> ChildrenNodeViewModels { get; }

        bool IsChecked { get; set; }

        bool IsEnabled { get; set; }

        bool IsValid { get; }

        [NotNull]
        ICondition Condition { get; }

        [CanBeNull]
        IConditionViewModel Parent { get; set; }

        void ChangeNode([NotNull]IConditionViewModel newNode);

        /// <summary>
        /// Input and output are both TargetViewModel sequences, so one node's result can be passed
        /// straight into another node's Evaluate.
        /// </summary>
        IEnumerable<TargetViewModel> Evaluate(IEnumerable<TargetViewModel> controllers);
    }
}
