/*
 * Folds several device-add tasks into one task that adds a source device under the target's parent
 * with a chosen set of child tags, or deletes the target. The first task supplies the action and
 * nodes, and later tasks go through InjectTask, which widens the tag collection.
 */
using System;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.Common.MergeTasks
{
  public class DeviceAddGroupedTask : DtmMergeActionTask
  {
    readonly ChildrenTagCollection childsToAdd;
    public DeviceAddGroupedTask(IDeviceAddTask task) : base(task.SignalMerger, task.MergeAction, task.Target, task.Source)
    {
      // Starts at Base, so only a later InjectTask can add tags or switch the selection to All.
      childsToAdd = new ChildrenTagCollection(ChildrenTagCollectionSelection.Base);
    }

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
            Logger.AddInfo("AddChildsTo", Target.Parent.DisplayName);
            // The closure reads childsToAdd when the action runs, so tags injected after
            // ExecuteMerge still count.
            Target.Parent.AddChild(SignalMerger, Source, childsToAdd);
          };
        case MergeAction.Delete:
          return () =>
          {
            Logger.AddInfo("DeleteElement", Target.DisplayName);
            Target.Delete();
          };
      }

      return null;
    }

    public void InjectTask(IDeviceAddTask task)
    {
      switch (task.ChildSelection)
      {
        case ChildrenTagCollectionSelection.All:
          childsToAdd.Selection = ChildrenTagCollectionSelection.All;
          break;
        case ChildrenTagCollectionSelection.Selection:
          childsToAdd.Add(task.Source.SystemTag);
          break;
      }
    }
  }
}
