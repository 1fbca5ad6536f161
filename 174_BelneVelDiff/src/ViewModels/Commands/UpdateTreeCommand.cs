/*
 * Keeps the actual/compare choice consistent across a comparison tree after one node's choice
 * changes. For a ComparisonResultAdapterBase it recomputes the ancestors from their children,
 * pushes the node's choice down to its visible changed descendants, and then recomputes the node's
 * own stored value from its children. A TreeModelBase does this work through its own UpdateParents
 * and UpdateChildren. CanExecute is always true, and CanExecuteChanged is never raised here.
 */
using System;
using System.Linq;
using System.Windows.Input;
using BelneVel.Diff.ViewModels.Adapter;

namespace BelneVel.Diff.ViewModels.Commands
{
    public class UpdateTreeCommand : ICommand
    {
        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            var actualComparisonResultAdapterBase = parameter as ComparisonResultAdapterBase;
            if (actualComparisonResultAdapterBase != null)
            {
                UpdateParents(actualComparisonResultAdapterBase.ParentResultAdapter);
                UpdateChildren(actualComparisonResultAdapterBase);
                UpdateModelValueBasedOnChildren(actualComparisonResultAdapterBase);
            }

            var treeModelBase = parameter as TreeModelBase;
            if (treeModelBase != null)
            {
                treeModelBase.UpdateParents();
                treeModelBase.UpdateChildren();
            }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        private static void UpdateChildren(ComparisonResultAdapterBase actualComparisonResultAdapterBase)
        {
            // A null choice, the mixed state, is not pushed down.
            if (!actualComparisonResultAdapterBase.IsActualObjectSelected.HasValue)
                return;

            var actualObjectSelected = actualComparisonResultAdapterBase.IsActualObjectSelected;
            foreach (var subResult in actualComparisonResultAdapterBase.VisibleAndChangedSubResults)
            {
                subResult.IsActualObjectSelected = actualObjectSelected;
                // Each child gets the parent's choice for the actual side and its negation for the
                // compare side, so the two flags always differ here.
                subResult.IsCompareObjectSelected = !actualObjectSelected;

                UpdateChildren(subResult);
            }
        }

        private static void UpdateModelValueBasedOnChildren(ComparisonResultAdapterBase actualComparisonResultAdapterBase)
        {
            // Skipped for the mixed state and for nodes without visible changed children, where the node's
            // own value stands.
            if (!actualComparisonResultAdapterBase.IsActualObjectSelected.HasValue
                || !actualComparisonResultAdapterBase.VisibleAndChangedSubResults.Any())
                return;

            var isActualObjectSelected = actualComparisonResultAdapterBase.GetIsActualObjectSelectedBySubResults(
                actualComparisonResultAdapterBase.VisibleAndChangedSubResults.Select(x => x.IsActualObjectSelected));
            // Writes the underlying comparison result, not the adapter property.
            actualComparisonResultAdapterBase.ComparisonResult.IsActualObjectSelected = isActualObjectSelected;
        }

        /// <summary>
        /// Recurses up to the root, deriving each ancestor's choice from its visible changed
        /// children and setting both of its flags from it.
        /// </summary>
        private static void UpdateParents(ComparisonResultAdapterBase parentAdapter)
        {
            if (parentAdapter == null)
                return;

            var isActualObjectSelected =
                parentAdapter.GetIsActualObjectSelectedBySubResults(
                    parentAdapter.VisibleAndChangedSubResults.Select(x => x.IsActualObjectSelected));
            parentAdapter.IsActualObjectSelected = isActualObjectSelected;
            parentAdapter.IsCompareObjectSelected = !isActualObjectSelected;

            UpdateParents(parentAdapter.ParentResultAdapter);
        }
    }
}
