/*
 * Builds merge nodes for other parameters and writes the user's choices back. Each child tree
 * model under the first OtherParameterViewModel gets its own child node. The root node only gets a
 * folder icon. Each child shows the compare value on the source side and the actual value on the
 * target side, and the target keeps a reference to the tree model. After the user decides,
 * ApplySelectionToModel walks those child nodes and marks the compare object selected where the
 * source side was chosen for copying.
 */
using System;
using JetBrains.Annotations;
using System.Linq;
using BelneVel.Diff.ViewModels.Adapter;
using BelneVel.MadaConfiguration.WorkVisual.Merge.ViewModels;
using BelneVel.Merge;

namespace BelneVel.MadaConfiguration.WorkVisual.Merge.Managers
{
    public class OtherParametersMergeManager : MadaMergeManagerBase
        <OtherParametersMergeViewModel, OtherParameterViewModel, TreeModelBase>
    {
        public override void ApplySelectionToModel([NotNull] MadaMergeNodeViewModel<OtherParametersMergeViewModel> data)
        {
            if (data == null)
                throw new ArgumentNullException(nameof(data));

            // OfType passes only nodes of this generic type, which are the ones built by
            // CreateChildViewModel. Nodes whose SourceSelected is null are left unchanged.
            foreach (var mergeNode in data.Children.OfType<MadaMergeNodeViewModel<OtherParametersMergeViewModel>>())
            {
                if (mergeNode == null)
                    throw new ArgumentNullException(nameof(mergeNode));

                if (mergeNode.SourceSelected != null)
                {
                    // This only sets the flag. Unlike the single-node managers, no Merge call is
                    // made here.
                    if (mergeNode.SourceSelected.Value && mergeNode.MergeAction == MergeAction.CopyToTarget)
                    {
                        // Szenario beim Vergleich von Stand+TargetVelocity bzw Stand+OverloadMethod
                        // Bei Auswahl der Source-Seite soll nicht mehr mit/ab Ist gemerged werden
                        mergeNode.TargetViewModel.TreeModelBase.IsCompareObjectSelected = true;
                    }
                }
            }
        }

        public override MadaMergeNodeViewModel<OtherParametersMergeViewModel> CreateChildViewModel([NotNull] TreeModelBase childModelData)
        {
            if (childModelData == null)
                throw new ArgumentNullException(nameof(childModelData));

            if (childModelData.HasChanges)
            {
                // Option in Ist vorauswählen wenn Änderungen vorhanden
                childModelData.IsActualObjectSelected = true;
            }

            // Source and target swap Value and CompareValue, so each side shows its own value
            // beside the other side's. Only the target gets TreeModelBase, which
            // ApplySelectionToModel uses.
            var source = new OtherParametersMergeViewModel
            {
                DisplayName = childModelData.DisplayName,
                Value = childModelData.CompareObject,
                CompareValue = childModelData.ActualObject
            };
            var target = new OtherParametersMergeViewModel
            {
                DisplayName = childModelData.DisplayName,
                Value = childModelData.ActualObject,
                CompareValue = childModelData.CompareObject,
                TreeModelBase = childModelData
            };

            // The node starts with the source unselected. CopyToTarget is offered only when the
            // entry has changes; otherwise the action is DontCopy.
            return new MadaMergeNodeViewModel<OtherParametersMergeViewModel>
            {
                SourceSelected = false,
                MergeAction = childModelData.HasChanges ? MergeAction.CopyToTarget : MergeAction.DontCopy,
                SourceViewModel = source,
                TargetViewModel = target
            };
        }

        /// <summary>
        /// parentModelData is never read, so a null parent is accepted. Only the icon is set.
        /// </summary>
        public override MadaMergeNodeViewModel<OtherParametersMergeViewModel> SetupRootViewModel([NotNull] MadaMergeNodeViewModel<OtherParametersMergeViewModel> viewModel, [CanBeNull] OtherParameterViewModel parentModelData)
        {
            if (viewModel == null)
                throw new ArgumentNullException(nameof(viewModel));

            viewModel.Icon = Properties.Resources.TreeFolder;

            return viewModel;
        }
    }
}
