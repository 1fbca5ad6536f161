/*
 * Builds and applies the merge node for machine transformation data as a single root node with no
 * children. The base class GetViewModel passes the first MachineTransformationViewModel it finds
 * to SetupRootViewModel. That method wraps the model as the target view model and hides both
 * sides. CreateChildViewModel returns null, so every child is skipped. ApplySelectionToModel later
 * reads the same root node and selects and merges the compare object only when the source side was
 * chosen for copying.
 */
using System;
using JetBrains.Annotations;
using BelneVel.Diff.ViewModels.Adapter;
using BelneVel.MadaConfiguration.WorkVisual.Merge.ViewModels;
using BelneVel.Merge;

namespace BelneVel.MadaConfiguration.WorkVisual.Merge.Managers
{
    public class MachineTransformationMergeManager : MadaMergeManagerBase
        <MachineTransformationMergeViewModel, MachineTransformationViewModel, MachineTransformationViewModel>
    {
        public override void ApplySelectionToModel([NotNull] MadaMergeNodeViewModel<MachineTransformationMergeViewModel> data)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));

            // A null SourceSelected is treated like false. Both that and a DontCopy action return
            // without touching the model.
            if (data.SourceSelected == null ||
                !(bool) data.SourceSelected ||
                data.MergeAction != MergeAction.CopyToTarget)
            {
                return;
            }

            var tfModel = data.TargetViewModel.ModelData;
            // The compare-object flag is set before Merge is called on the same model. Swapping
            // the two lines would merge before the selection changes.
            tfModel.IsCompareObjectSelected = true;
            tfModel.Merge();
        }

        public override MadaMergeNodeViewModel<MachineTransformationMergeViewModel> CreateChildViewModel([CanBeNull] MachineTransformationViewModel childModelData)
        {
            // Returning null makes the base GetViewModel skip each child, so the node never gets
            // children.
            return null;
        }

        public override MadaMergeNodeViewModel<MachineTransformationMergeViewModel> SetupRootViewModel([NotNull] MadaMergeNodeViewModel<MachineTransformationMergeViewModel> viewModel, [NotNull] MachineTransformationViewModel parentModelData)
        {
            if (viewModel == null)
                throw new ArgumentNullException(nameof(viewModel));

            if (parentModelData == null)
                throw new ArgumentNullException(nameof(parentModelData));

            if (parentModelData.HasChanges)
            {
                // Option in Ist vorauswählen wenn Änderungen vorhanden
                parentModelData.IsActualObjectSelected = true;
            }

            viewModel.Icon = Properties.Resources.MachineTransformation;
            // The target view model holds the model itself, and ApplySelectionToModel reads it
            // back through ModelData.
            viewModel.TargetViewModel = new MachineTransformationMergeViewModel
            {
                ModelData = parentModelData
            };

            viewModel.HideSourceViewModel = true;
            viewModel.HideTargetViewModel = true;

            return viewModel;
        }
    }
}
