/*
 * Replaces the individual tasks on virtual nodes with one add task per system tag tree. GetGroups
 * strips those tasks from the caller's list, gathers their virtual targets and virtual ancestors,
 * and builds trees from them. Each resulting task adds the partner of the tree's virtual root
 * under that root's parent.
 */
using System;
using System.Collections.Generic;
using BelneVel.CoreUtil.Logging;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.Common.MergeTasks
{
  internal class GroupVirtualAddTask : DtmMergeActionTask
  {
    private GroupVirtualAddTask(IFieldBusSignalMerger signalMerger, IVirtualSystemTagTreeRoot virtualRoot)
      : base(signalMerger, MergeAction.Add, virtualRoot.VirtualNodeRoot, virtualRoot.VirtualNodeRoot.Partner)
    {
      rootTree = virtualRoot.SystemTagTreeRoot;
    }

    private readonly SystemTagTree rootTree;

    public override bool OnVirtualNode => true;

    public override Action ExecuteMerge()
    {
      return () =>
      {
        Logger.AddInfo("AddChildsTo", Target.Parent.DisplayName);
        Target.Parent.AddChild(SignalMerger, Source, rootTree);
      };
    }

    internal static IList<IDtmMergeActionTask> GetGroups(IFieldBusSignalMerger signalMerger, IList<IDtmMergeActionTask> tasks)
    {
      HashSet<VirtualDtmTreeNodeProxy> virtualDtmTreeNodeProxies = new HashSet<VirtualDtmTreeNodeProxy>();
      // Walks backwards so that RemoveAt does not shift entries not yet visited; the caller's list
      // loses every task on a virtual node.
      for (int i = tasks.Count - 1; i >= 0; i--)
      {
        IDtmMergeActionTask task = tasks[i];
        if (task.OnVirtualNode)
        {
          // Climbs to the first non-virtual node, and the set keeps shared ancestors once. For
          // example, targets C and D under virtual B, under real A, give C, D and B. Each virtual
          // node must be a VirtualDtmTreeNodeProxy, or the cast throws.
          for (IDtmTreeNodeProxy target = task.Target; target.IsVirtual; target = target.Parent)
          {
            virtualDtmTreeNodeProxies.Add((VirtualDtmTreeNodeProxy)target);
          }

          tasks.RemoveAt(i);
        }
      }
      var systemTagTrees = SystemTagTree.BuildSystemTagTrees(virtualDtmTreeNodeProxies);
      var manyVirtualGroupsAddTask = new List<IDtmMergeActionTask>();
      foreach (var systemTagTree in systemTagTrees)
      {
        manyVirtualGroupsAddTask.Add(new GroupVirtualAddTask(signalMerger, systemTagTree));
      }

      return manyVirtualGroupsAddTask;
    }
  }
}
