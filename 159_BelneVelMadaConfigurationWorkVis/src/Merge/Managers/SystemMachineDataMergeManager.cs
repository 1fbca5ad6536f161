/*
 * Presents system machine data as one merge node without children and applies the user's choice to
 * it. SetupRootViewModel preselects the actual object when there are changes, stores the model in
 * the target view model and hides both sides. CreateChildViewModel returns null, so the base class
 * adds no children. ApplySelectionToModel reads the model back from that target view model. It
 * merges only when the source side is chosen with CopyToTarget.
 */
using System;
using JetBrains.Annotations;
using BelneVel.Diff.ViewModels.Adapter;
using BelneVel.MadaConfiguration.WorkVisual.Merge.ViewModels;
using BelneVel.Merge;

namespace BelneVel.MadaConfiguration.WorkVisual.Merge.Managers
{
    public class SystemMachineDataMergeManager : MadaMergeManagerBase
        <SystemMachineDataMergeViewModel, SystemMachineDataViewModel, SystemMachineDataViewModel>
    {
        public override void ApplySelectionToModel([NotNull] MadaMergeNodeViewModel<SystemMachineDataMergeViewModel> data)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));

            // A null SourceSelected is treated like false, so the model is left unchanged unless
            // the source side is explicitly chosen.
            if (data.SourceSelected == null ||
                !(bool) data.SourceSelected ||
                data.MergeAction != MergeAction.CopyToTarget)
            {
                return;
            }

            var sysMachineModel = data.TargetViewModel.ModelData;
            // Sets the compare-object flag first, then calls Merge on the same model; the order
            // matters because Merge runs after the selection is switched.
            sysMachineModel.IsCompareObjectSelected = true;
            sysMachineModel.Merge();
        }

        public override MadaMergeNodeViewModel<SystemMachineDataMergeViewModel> CreateChildViewModel([CanBeNull] SystemMachineDataViewModel childModelData)
        {
            // Returning null makes the base GetViewModel skip each child.
            return null;
        }

        public override MadaMergeNodeViewModel<SystemMachineDataMergeViewModel> SetupRootViewModel([NotNull] MadaMergeNodeViewModel<SystemMachineDataMergeViewModel> viewModel, [NotNull] SystemMachineDataViewModel parentModelData)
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

            viewModel.Icon = Properties.Resources.SystemMachineData;
            viewModel.TargetViewModel = new SystemMachineDataMergeViewModel
            {
                ModelData = parentModelData
            };

            // Both sides are hidden; the node carries its model only through TargetViewModel,
            // which ApplySelectionToModel depends on.
            viewModel.HideSourceViewModel = true;
            viewModel.HideTargetViewModel = true;

            return viewModel;
        }
    }
}
