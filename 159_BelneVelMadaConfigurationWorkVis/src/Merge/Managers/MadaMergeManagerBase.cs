using System.Linq;
using JetBrains.Annotations;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Diff.ViewModels.Adapter;
using BelneVel.MadaConfiguration.WorkVisual.Merge.ViewModels;
using BelneVel.Merge;

namespace BelneVel.MadaConfiguration.WorkVisual.Merge.Managers
{
    /// <summary>
    /// Turns one comparison group into a merge node; subclasses decide how the root and each child
    /// look and how a selection is written back.
    /// </summary>
    public abstract class MadaMergeManagerBase<TOut, TInParent, TInChildren> : MadaMergeManagerBase, IMadaMergeManager
        where TInParent : TreeModelBase
        where TInChildren : TreeModelBase
    {
        public abstract void ApplySelectionToModel(MadaMergeNodeViewModel<TOut> data);
        public abstract MadaMergeNodeViewModel<TOut> CreateChildViewModel(TInChildren childModelData);
        public abstract MadaMergeNodeViewModel<TOut> SetupRootViewModel(MadaMergeNodeViewModel<TOut> viewModel, TInParent parentModelData);

        /// <summary>
        /// Any node whose type argument is not TOut arrives as null and then throws in the
        /// subclasses that check for null.
        /// </summary>
        public void ApplySelectionToModel(MadaMergeNodeViewModelBase data)
        {
            ApplySelectionToModel(data as MadaMergeNodeViewModel<TOut>);
        }

        /// <summary>
        /// Erstellt für den Knoten ein Viewmodel, das alle relevanten Unterschiede des Knotens enthält.
        /// </summary>
        public MadaMergeNodeViewModelBase GetViewModel(System.Collections.Generic.ICollection<TreeModelBase> machineViewModelChildren)
        {
            // Only the first child of the parent type is used; without one this area yields no
            // node.
            var comparisonResultModel = machineViewModelChildren.OfType<TInParent>().FirstOrDefault();
            if (comparisonResultModel == null)
                return null;

            // Gehe über alle Kinder des wichtigen Knotens
            var comparisonResultChildren = comparisonResultModel.GetChildren(null).OfType<TInChildren>().ToList();

            // Die Daten im MergeNode machen keinen Sinn, daher alle durch leere ersetzen.
            var viewModel = new MadaMergeNodeViewModel<TOut>
            {
                SourceSelected = false,
                IsExpanded = false,
                SourceDisplayName = comparisonResultModel.DisplayName,
                TargetDisplayName = comparisonResultModel.DisplayName
            };

            // Falls es Unterschiede im Vergleich der beiden Roboter gib
            viewModel.MergeAction = comparisonResultModel.HasChanges ? MergeAction.CopyToTarget : MergeAction.DontCopy;

            // Hole das viewModel für den Kontext Node
            viewModel = SetupRootViewModel(viewModel, comparisonResultModel);
            // A subclass can return null to leave this area out of the merge tree completely.
            if (viewModel == null)
                return null;

            // Gebe diese Änderungen weiter, auch wenn sie für keine RW-Komponente gelten -> sonst gehen Zusammenhänge zwischen Knoten kaputt!
            foreach (var comparisonResultChild in comparisonResultChildren)
            {
                var childModel = CreateChildViewModel(comparisonResultChild);
                // A null child is skipped, so managers that show only the root return null for
                // every child.
                if (childModel == null)
                {
                    continue;
                }

                childModel.Parent = viewModel;
                viewModel.Children.Add(childModel);
            }

            return viewModel;
        }

        public virtual void PrepareMerge(IKinematicMachine targetRobot, IKinematicMachine sourceRobot)
        {
        }
    }

    public class MadaMergeManagerBase
    {
        /// <summary>
        /// Matches by the first generic argument of the direct base type, so this only works for
        /// classes deriving directly from the generic base.
        /// </summary>
        public bool CanHandle(object data)
        {
            // Hole den Datentyp der MadaMergeNodeViewModel<TOutData>
            var outDataType = GetType().BaseType?.GetGenericArguments().FirstOrDefault();

            if (outDataType == null)
                return false;

            // Hole den Datentyp der MadaMergeNodeViewModel<TOutData>
            var dataType = data?.GetType().GetGenericArguments().FirstOrDefault();

            if (outDataType == dataType)
                return true;

            return false;
        }
    }
}
