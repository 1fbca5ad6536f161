/*
 * Contract for one merge handler over two kinematic machines: CanHandle tells whether it handles
 * given data, PrepareMerge takes target and source, GetViewModel builds a merge node from tree
 * children, and ApplySelectionToModel writes a node's selection back.
 */
using System.Collections.Generic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Diff.ViewModels.Adapter;
using BelneVel.MadaConfiguration.WorkVisual.Merge.ViewModels;

namespace BelneVel.MadaConfiguration.WorkVisual.Merge.Managers
{
    public interface IMadaMergeManager
    {
        void ApplySelectionToModel(MadaMergeNodeViewModelBase data);
        bool CanHandle(object data);
        MadaMergeNodeViewModelBase GetViewModel(ICollection<TreeModelBase> machineViewModelChildren);
        void PrepareMerge(IKinematicMachine targetRobot, IKinematicMachine sourceRobot);
    }
}
