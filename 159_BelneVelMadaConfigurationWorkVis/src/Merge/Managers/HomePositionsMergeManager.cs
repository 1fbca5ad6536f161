/*
 * Builds merge-tree nodes for home positions. Each HomePositionViewModel becomes a node that pairs
 * compare and actual views of its axis position tolerances. Unlike axis workspaces, the merge
 * action depends only on HasChanges. SetupRootViewModel gives the root its icon and the same
 * resource caption on both sides. ApplySelectionToModel writes the source choice back to the model
 * of each selected Merge child.
 */
using System;
using System.Linq;

using Syritia.Components;

using JetBrains.Annotations;

using BelneVel.Atoms.KinematicMachine;
using BelneVel.Diff.DataContracts;
using BelneVel.Diff.ViewModels.Adapter;
using BelneVel.MadaConfiguration.WorkVisual.Merge.Adapers;
using BelneVel.MadaConfiguration.WorkVisual.Merge.ViewModels;
using BelneVel.MadaConfiguration.WorkVisual.Properties;
using BelneVel.Merge;

namespace BelneVel.MadaConfiguration.WorkVisual.Merge.Managers
{
    public class HomePositionsMergeManager : MadaMergeManagerBase<HomePositionsMergeViewModel, HomePositionGroupViewModel, HomePositionViewModel>
    {
        /// <summary>
        /// The resource service supplies the display-name formats and the "HomePositions" caption.
        /// A null service is rejected.
        /// </summary>
        public HomePositionsMergeManager([NotNull] ICommonResourceService2 commonResourceService)
        {
            if (commonResourceService == null)
            {
                throw new ArgumentNullException(nameof(commonResourceService));
            }

            this.commonResourceService = commonResourceService;
        }

        /// <summary>
        /// Only children whose action is Merge and whose source is selected change the model. The
        /// flag is set to true and is never cleared here.
        /// </summary>
        public override void ApplySelectionToModel(MadaMergeNodeViewModel<HomePositionsMergeViewModel> data)
        {
            foreach (var homePositionMergeViewModel in data.Children.OfType<MadaMergeNodeViewModel<HomePositionsMergeViewModel>>())
            {
                if (homePositionMergeViewModel == null)
                {
                    throw new ArgumentNullException("mergeNode");
                }

                // A null, undecided selection leaves the model untouched.
                var sourceSelected = homePositionMergeViewModel.SourceSelected;
                if (sourceSelected == null)
                {
                    continue;
                }

                if (sourceSelected.Value && homePositionMergeViewModel.MergeAction == MergeAction.Merge)
                {
                    homePositionMergeViewModel.TargetViewModel.HomePositionViewModel.IsCompareObjectSelected = true;
                }
            }
        }

        /// <summary>
        /// Creates one merge node per home position. The adapters on both sides wrap the same
        /// tolerance objects, and the flag passed is false for the compare side and true for the
        /// actual side.
        /// </summary>
        public override MadaMergeNodeViewModel<HomePositionsMergeViewModel> CreateChildViewModel([NotNull] HomePositionViewModel childModelData)
        {
            if (childModelData == null)
            {
                throw new ArgumentNullException(nameof(childModelData));
            }

            // This is a side effect on the input: a changed home position has its actual object
            // preselected in the model.
            if (childModelData.HasChanges)
            {
                childModelData.IsActualObjectSelected = true;
            }

            var header = childModelData.DisplayNameKey;
            // The resource for DisplayNameKey is formatted with DisplayName as {0}. No suffix is
            // appended, unlike axis workspaces.
            var displayName = string.Format(commonResourceService.GetString(header), childModelData.DisplayName);

            var compareControl = new HomePositionsMergeViewModel
            {
                DisplayName = displayName
            };

            var actualControl = new HomePositionsMergeViewModel
            {
                DisplayName = displayName,
                HomePositionViewModel = childModelData
            };

            // Every tolerance is added to both sides without filtering, so both lists always have
            // the same length and order.
            foreach (var axisPositionTolerance in childModelData.AxisPositionTolerances)
            {
                compareControl.AxisPositionTolerances.Add(new AxisPositionToleranceAdapter(axisPositionTolerance, false));
                actualControl.AxisPositionTolerances.Add(new AxisPositionToleranceAdapter(axisPositionTolerance, true));
            }

            // HasChanges alone decides the action: true gives Merge and false gives Ignore. Add
            // and Remove are never produced here.
            var result = new MadaMergeNodeViewModel<HomePositionsMergeViewModel>
            {
                SourceSelected = false,
                MergeAction = childModelData.HasChanges ? MergeAction.Merge : MergeAction.Ignore,
                SourceViewModel = compareControl,
                TargetViewModel = actualControl
            };

            return result;
        }

        /// <summary>
        /// Both side captions come from the same "HomePositions" resource key.
        /// </summary>
        public override MadaMergeNodeViewModel<HomePositionsMergeViewModel> SetupRootViewModel([NotNull] MadaMergeNodeViewModel<HomePositionsMergeViewModel> viewModel,
            [CanBeNull] HomePositionGroupViewModel parentModelData)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException(nameof(viewModel));
            }

            viewModel.Icon = Resources.HomePosition;
            viewModel.TargetDisplayName = commonResourceService.GetString("HomePositions");
            viewModel.SourceDisplayName = commonResourceService.GetString("HomePositions");
            return viewModel;
        }

        private readonly ICommonResourceService2 commonResourceService;
    }
}
