/*
 * Sets the merge warning icon, tooltip and error flag of an IDiffViewModel from a tree model. For
 * a TreeModelBase the text comes from its error handler, where merge errors win over warnings and
 * set HasMergeErrors. For any other ITreeModel, every SystemDataComparisonResultAdapter in the
 * tree is collected, and a warning is raised where system data would be replaced by the compare
 * side. Other parameters are ignored.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BelneVel.Controls.TreeList;
using BelneVel.Diff.Contracts;
using BelneVel.Diff.Extensions;
using BelneVel.Diff.ViewModels.Adapter;
using BelneVel.Diff.Properties;

namespace BelneVel.Diff.ViewModels.Commands
{
    public class UpdateMergeWarningCommand : CommandBase
    {
        private readonly IDiffViewModel diffViewModel;
        /// <summary>
        /// When false, adapters for a robot merge with differing trafo names raise no warning.
        /// </summary>
        private readonly bool showMergeWarningOnDifferentTrafoName;

        public UpdateMergeWarningCommand(IDiffViewModel diffViewModel, bool showMergeWarningOnDifferentTrafoName)
        {
            this.diffViewModel = diffViewModel;
            this.showMergeWarningOnDifferentTrafoName = showMergeWarningOnDifferentTrafoName;
        }

        public override void Execute(object parameter)
        {
            // Models that are TreeModelBase are handled through their error handler and return
            // early.
            if (parameter is TreeModelBase treeModelBase)
            {
                UpdateMergeWarning(treeModelBase);
                return;
            }
            if (!(parameter is ITreeModel treeModel))
            {
                return;
            }

            var systemDataAdapters = FindAllSystemDataAdapter(treeModel).ToList();

            diffViewModel.ShowIcon = systemDataAdapters.Any(ShowMergeWarning);

            // Empty and duplicate texts are dropped. Example: two adapters downgrading equally
            // named objects yield one message.
            var mergeWarnings =
                systemDataAdapters
                    .Select(BuildMergeWarning)
                    .Distinct()
                    .Where(warning => !string.IsNullOrEmpty(warning)).ToList();

            // Several texts are joined with line breaks; with none the tooltip becomes an empty
            // string.
            diffViewModel.MergeToolTip = mergeWarnings.Count == 1 ? mergeWarnings.First() : string.Join(Environment.NewLine, mergeWarnings.ToArray());
        }

        private void UpdateMergeWarning(TreeModelBase treeModelBase)
        {
            IErrorHandler errorHandler = treeModelBase.GetErrorHandler();

            // A missing error handler is reported as a merge error so that HasMergeErrors blocks
            // the merge.
            if (errorHandler == null)
            {
                diffViewModel.MergeToolTip =
                    "IErrorHandler implementation was not found. This must be a programming error!";
                diffViewModel.HasMergeErrors = true;
                diffViewModel.ShowIcon = true;
                return;
            }

            var mergeErrors = errorHandler.GetMergeErrors();

            if (mergeErrors != null)
            {
                diffViewModel.MergeToolTip = mergeErrors;
                diffViewModel.ShowIcon = true;
                diffViewModel.HasMergeErrors = true;
                return;
            }

            // With no errors the flag is cleared and the warnings are shown, with the icon only
            // when there are any.
            diffViewModel.HasMergeErrors = false;
            var warnings = errorHandler.GetMergeWarnings();
            diffViewModel.MergeToolTip = warnings;
            diffViewModel.ShowIcon = warnings != null;
        }

        /// <summary>
        /// Returns the warning text for an adapter, or null. A text is returned only when both
        /// sides exist, IsActualObjectSelected is false rather than null, and the adapter has
        /// changes. The wording is chosen by downgrade, then upgrade, then plain change.
        /// </summary>
        private string BuildMergeWarning(SystemDataComparisonResultAdapter adapter)
        {
            if (!showMergeWarningOnDifferentTrafoName && adapter.ComparisonResult.IsRobotMergeWithDifferentTrafoName())
                return null;

            if (adapter.ComparisonResult.ActualObject == null || adapter.ComparisonResult.CompareObject == null)
                return null;

            if (adapter.IsActualObjectSelected.HasValue
                && !adapter.IsActualObjectSelected.Value
                && adapter.HasChanges)
            {
                if (adapter.IsDowngrade)
                {
                    return String.Format(CultureInfo.InvariantCulture,
                        Resources.WarningDowngradingSystemMachineData, adapter.ActualObject);
                }

                if (adapter.IsUpgrade)
                {
                    return String.Format(CultureInfo.InvariantCulture,
                        Resources.WarningUpgradingSystemMachineData, adapter.ActualObject);
                }

                return String.Format(CultureInfo.InvariantCulture,
                    Resources.WarningChangingSystemMachineData, adapter.ActualObject);
            }

            return null;
        }

        /// <summary>
        /// Mirrors the conditions of BuildMergeWarning as a yes or no; upgrade, downgrade and other
        /// changes all give true.
        /// </summary>
        private bool ShowMergeWarning(SystemDataComparisonResultAdapter adapter)
        {
            if (!showMergeWarningOnDifferentTrafoName && adapter.ComparisonResult.IsRobotMergeWithDifferentTrafoName())
                return false;

            if (adapter.ComparisonResult.ActualObject == null || adapter.ComparisonResult.CompareObject == null)
                return false;

            if (adapter.IsActualObjectSelected.HasValue
                && !adapter.IsActualObjectSelected.Value
                && adapter.HasChanges)
            {
                if (adapter.IsDowngrade || adapter.IsUpgrade)
                {
                    return true;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Walks the tree depth-first through GetChildren. It yields the node itself first if its
        /// exact type is SystemDataComparisonResultAdapter, so derived types don't match, and then
        /// the adapters of all descendants, which are collected into a list before any is yielded.
        /// </summary>
        private IEnumerable<SystemDataComparisonResultAdapter> FindAllSystemDataAdapter(ITreeModel treeModel)
        {
            var systemDataComparisonResultAdapters = new List<SystemDataComparisonResultAdapter>();
            if (treeModel.GetType() == typeof(SystemDataComparisonResultAdapter))
                yield return treeModel as SystemDataComparisonResultAdapter;

            var iTreeModels = treeModel.GetChildren(treeModel).OfType<ITreeModel>();
            foreach (var model in iTreeModels)
            {
                systemDataComparisonResultAdapters.AddRange(FindAllSystemDataAdapter(model));
            }

            foreach (var adapter in systemDataComparisonResultAdapters)
            {
                yield return adapter;
            }
        }
    }
}
