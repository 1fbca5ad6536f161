/*
 * Merge task that adds one source device under the target's parent, or deletes the target, and
 * records the child selection the device was chosen with.
 */
using System;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.Common.MergeTasks
{
  public class DeviceAddTask : DtmMergeActionTask, IDeviceAddTask
  {
    public DeviceAddTask(IFieldBusSignalMerger signalMerger, IDtmTreeNodeProxy target, IDtmTreeNodeProxy sourceDtm, ChildrenTagCollectionSelection childSelection)
      : base(signalMerger, MergeAction.Add, target, sourceDtm)
    {
      ChildSelection = childSelection;
    }

    public ChildrenTagCollectionSelection ChildSelection { get; }

    /// <summary>
    /// True when the device was picked as a base node only, rather than with All or Selection.
    /// </summary>
    public bool IsBase => ChildSelection == ChildrenTagCollectionSelection.Base;

    /// <summary>
    /// Always true, which bypasses the base check that the source and target trees are fully
    /// configured.
    /// </summary>
    public override bool CanExecuteMerge()
    {
      return true;
    }

    public override Action ExecuteMerge()
    {
      switch (MergeAction)
      {
        case MergeAction.Add:
          return () =>
          {
            Logger.AddInfo("AddChildToParent", Source.DisplayName, Target.Parent.DisplayName);
            Target.Parent.AddChild(SignalMerger, Source);
          };
        case MergeAction.Delete:
          return () =>
          {
            Logger.AddInfo("DeleteChild", Target.DisplayName, Target.Parent.DisplayName);
            Target.Delete();
          };
      }

      return null;
    }
  }
}
