/*
 * Records that a virtual node, with its partner as source, should be added; OnVirtualNode is true,
 * so GroupVirtualAddTask.GetGroups removes it from a task list and covers it in a grouped task.
 */
using System;
using BelneVel.CoreUtil.Logging;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.Common.MergeTasks
{
  public class VirtualNodeAddTask : DtmMergeActionTask
  {
    public VirtualNodeAddTask(IFieldBusSignalMerger signalMerger, IVirtualDtmTreeNodeProxy virtualDtmTreeNode)
      : base(signalMerger, MergeAction.Add, virtualDtmTreeNode, virtualDtmTreeNode.Partner)
    {
    }

    public override bool OnVirtualNode => true;

    public override Action ExecuteMerge()
    {
      throw new NotSupportedException();
    }
  }
}
