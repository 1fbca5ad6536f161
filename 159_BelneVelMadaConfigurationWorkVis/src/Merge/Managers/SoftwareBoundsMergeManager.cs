/*
 * Builds merge nodes for software axis bounds and applies the user's choices. Each
 * SoftwareBoundViewModel under the first SoftwareBoundsGroupViewModel gets one child node. Each
 * child pairs a source side holding the compare bounds with a target side holding the actual
 * bounds. Both sides flag which of the lower and upper bounds differ, and the root only gets an
 * icon. After the user decides, ApplySelectionToModel walks the child nodes and marks the compare
 * object selected on each bound whose source side was chosen for copying.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Diff.ViewModels.Adapter;
using BelneVel.MadaConfiguration.WorkVisual.Merge.ViewModels;
using BelneVel.Merge;

namespace BelneVel.MadaConfiguration.WorkVisual.Merge.Managers
{
    public class SoftwareBoundsMergeManager : MadaMergeManagerBase
        <SoftwareBoundsMergeViewModel, SoftwareBoundsGroupViewModel, SoftwareBoundViewModel>
    {
        public override void ApplySelectionToModel([NotNull] MadaMergeNodeViewModel<SoftwareBoundsMergeViewModel> data)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));

            // Children of another node type are skipped by OfType. A null SourceSelected leaves
            // the bound untouched.
            foreach (var mergeNode in data.Children.OfType<MadaMergeNodeViewModel<SoftwareBoundsMergeViewModel>>())
            {
                if (mergeNode == null)
                    throw new ArgumentNullException(nameof(mergeNode));

                if (mergeNode.SourceSelected != null)
                {
                    // This only sets the selection flag on the bound's view model; no merge is
                    // triggered from here.
                    if (mergeNode.SourceSelected.Value && mergeNode.MergeAction == MergeAction.CopyToTarget)
                    {
                        // Szenario beim Vergleich von Stand+TargetVelocity bzw Stand+OverloadMethod
                        // Bei Auswahl der Source-Seite soll nicht mehr mit/ab Ist gemerged werden
                        mergeNode.TargetViewModel.SoftwareBoundViewModel.IsCompareObjectSelected = true;
                    }
                }
            }
        }
        public override MadaMergeNodeViewModel<SoftwareBoundsMergeViewModel> CreateChildViewModel([NotNull] SoftwareBoundViewModel childModelData)
        {
            if (childModelData == null)
                throw new ArgumentNullException(nameof(childModelData));

            if (childModelData.HasChanges)
            {
                // Option in Ist vorauswählen wenn Änderungen vorhanden
                childModelData.IsActualObjectSelected = true;
            }

            string axisName = childModelData.DisplayName;
            // A bound counts as different only when actual and compare differ by more than 0.5.
            // For example, 10.0 against 10.4 gives 0.4 and is not flagged, while 10.0 against 10.6
            // gives 0.6 and is. These flags only feed the view models; MergeAction still comes
            // from HasChanges.
            bool isLowerBoundDifferent = Math.Abs(childModelData.SoftwareBound.ActualLowerBound - childModelData.SoftwareBound.CompareLowerBound) > 0.5;
            bool isUpperBoundDifferent = Math.Abs(childModelData.SoftwareBound.ActualUpperBound - childModelData.SoftwareBound.CompareUpperBound) > 0.5;

            // Both sides receive the same difference flags, so a bound is marked on both sides or
            // on neither.
            var source = new SoftwareBoundsMergeViewModel
            {
                AxisName = axisName,
                LowerBound = childModelData.SoftwareBound.CompareLowerBound,
                LowerBoundDifferent = isLowerBoundDifferent,
                UpperBound = childModelData.SoftwareBound.CompareUpperBound,
                UpperBoundDifferent = isUpperBoundDifferent
            };
            // Only the target keeps the SoftwareBoundViewModel, and ApplySelectionToModel reads it
            // from here.
            var target = new SoftwareBoundsMergeViewModel
            {
                AxisName = axisName,
                LowerBound = childModelData.SoftwareBound.ActualLowerBound,
                LowerBoundDifferent = isLowerBoundDifferent,
                UpperBound = childModelData.SoftwareBound.ActualUpperBound,
                UpperBoundDifferent = isUpperBoundDifferent,
                SoftwareBoundViewModel = childModelData
            };

            // The node starts with the source unselected. CopyToTarget is offered only when the
            // axis has changes.
            return new MadaMergeNodeViewModel<SoftwareBoundsMergeViewModel>
            {
                MergeAction = childModelData.HasChanges ? MergeAction.CopyToTarget : MergeAction.DontCopy,
                SourceSelected = false,
                SourceViewModel = source,
                TargetViewModel = target
            };
        }
        /// <summary>
        /// parentModelData is never read, so a null group is accepted. Only the icon is set.
        /// </summary>
        public override MadaMergeNodeViewModel<SoftwareBoundsMergeViewModel> SetupRootViewModel([NotNull] MadaMergeNodeViewModel<SoftwareBoundsMergeViewModel> viewModel,
            [CanBeNull] SoftwareBoundsGroupViewModel parentModelData)
        {
            if (viewModel == null)
                throw new ArgumentNullException(nameof(viewModel));

            viewModel.Icon = Properties.Resources.SoftEnd;

            return viewModel;
        }
    }
}
