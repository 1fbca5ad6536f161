/*
 * Builds and applies merge nodes for warm-up parameters. CreateChildViewModel makes one node per
 * property description, with a source side showing the compare value and a target side showing the
 * actual value. Both sides share one description object, so selection flags written through either
 * side reach the same model. Changed parameters start with the actual value selected.
 * ApplySelectionToModel later switches to the compare value wherever the user picked the source
 * side. SetupRootViewModel only sets the root node's icon.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Diff.DataContracts;
using BelneVel.Diff.ViewModels.Adapter;
using BelneVel.Merge;
using BelneVel.MadaConfiguration.WorkVisual.Merge.ViewModels;
using BelneVel.CoreUtil.ExtensionMethods;
using Syritia.Components;
using BelneVel.MadaConfiguration.WorkVisual.Properties;

namespace BelneVel.MadaConfiguration.WorkVisual.Merge.Managers
{
    public class WarmupParametersManager : MadaMergeManagerBase<WarmupParametersMergeViewModel,
        WarmupParameterGroupViewModel, PropertyDescriptionViewModel>
    {
        #region Fields

        [NotNull]
        private readonly ICommonResourceService2 commonResourceService;

        #endregion

        #region Constructors

        public WarmupParametersManager([NotNull] ICommonResourceService2 commonResourceService)
        {
            if (commonResourceService == null)
            {
                throw new ArgumentNullException(nameof(commonResourceService));
            }

            this.commonResourceService = commonResourceService;
        }

        #endregion

        #region Methods

        public override void ApplySelectionToModel(
            [NotNull] MadaMergeNodeViewModel<WarmupParametersMergeViewModel> data)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            foreach (var mergeNode in data.Children.OfType<MadaMergeNodeViewModel<WarmupParametersMergeViewModel>>())
            {
                if (mergeNode == null)
                {
                    throw new ArgumentNullException(nameof(mergeNode));
                }

                // Only nodes whose source side is ticked and whose action is Update are changed. A
                // null or false SourceSelected leaves the pre-selected actual values in place.
                if (mergeNode.SourceSelected.HasValue &&
                    (mergeNode.SourceSelected.Value && mergeNode.MergeAction == MergeAction.Update))
                {
                    mergeNode.TargetViewModel.PropertyDescriptionViewModel.IsCompareObjectSelected = true;

                    mergeNode.TargetViewModel.PropertyDescriptionViewModel.PropertyDescriptionTree.ForEach(x =>
                    {
                        x.IsActualObjectSelected = false;
                    });
                }
            }
        }

        public override MadaMergeNodeViewModel<WarmupParametersMergeViewModel>
            CreateChildViewModel(
                [NotNull] PropertyDescriptionViewModel childModelData)
        {
            if (childModelData == null)
            {
                throw new ArgumentNullException(nameof(childModelData));
            }

            // Changed parameters default to keeping the actual value, both on the description and
            // on every entry of its tree. ApplySelectionToModel can undo this.
            if (childModelData.HasChanges)
            {
                childModelData.IsActualObjectSelected = true;
                childModelData.PropertyDescriptionTree.ForEach(x =>
                {
                    x.IsActualObjectSelected = true;
                });
            }

            var key = childModelData.DisplayNameKey;
            // The displayed header comes from the resource service using the description's key,
            // and the same text labels both sides.
            var header = commonResourceService.GetString(key);

            // Values are crossed on purpose: the source side shows the compare value as its value,
            // while the target side shows the actual value.
            var sourceViewModel = new WarmupParametersMergeViewModel
            {
                DisplayName = header,
                Value = childModelData.CompareValue,
                CompareValue = childModelData.ActualValue,
                PropertyDescriptionViewModel = childModelData
            };

            var targetViewModel = new WarmupParametersMergeViewModel
            {
                DisplayName = header,
                Value = childModelData.ActualValue,
                CompareValue = childModelData.CompareValue,
                PropertyDescriptionViewModel = childModelData
            };

            // Each node starts with the source side unselected. Unchanged parameters get NoAction,
            // so ApplySelectionToModel never touches them.
            return new MadaMergeNodeViewModel<WarmupParametersMergeViewModel>
            {
                SourceSelected = false,
                MergeAction = childModelData.HasChanges ? MergeAction.Update : MergeAction.NoAction,
                SourceViewModel = sourceViewModel,
                TargetViewModel = targetViewModel
            };
        }

        public override MadaMergeNodeViewModel<WarmupParametersMergeViewModel> SetupRootViewModel(
            [NotNull] MadaMergeNodeViewModel<WarmupParametersMergeViewModel> viewModel,
            [CanBeNull] WarmupParameterGroupViewModel parentModelData)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException(nameof(viewModel));
            }

            // Only the icon is set; the node is returned unchanged otherwise.
            viewModel.Icon = Resources.Flame;
            return viewModel;
        }

        #endregion
    }
}
