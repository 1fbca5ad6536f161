using BelneVel.CoreUtil.Logging;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.Common.MergeTasks
{
  public abstract class DtmMergeActionTask : IDtmMergeActionTask
  {
    protected readonly IMessageLogger Logger;

    protected DtmMergeActionTask(IFieldBusSignalMerger signalMerger, MergeAction mergeAction, IDtmTreeNodeProxy target, IDtmTreeNodeProxy source)
    {
      OnVirtualNode = false;
      SignalMerger = signalMerger;
      MergeAction = mergeAction;
      Target = target;
      Source = source;
      MergeActionResult = new MergeActionResult();
      Logger = new MessageLogger("General", "BelneVel.FieldbusMerge.Properties.Resources");
    }

    /// <summary>
    /// Gets a value indicating whether this task exists on a virtual node.
    /// </summary>
    public virtual bool OnVirtualNode { get; }

    /// <summary>
    /// Gets the result of a task.
    /// </summary>
    public MergeActionResult MergeActionResult { get; }

    /// <summary>
    /// Checks whether the merge of the task can be performed
    /// </summary>
    /// <returns>true if the merge can be performed otherwise false</returns>
    public virtual bool CanExecuteMerge()
    {
      if (!HasDtmConfiguredState(Source))
      {
        return false;
      }

      if (!HasDtmConfiguredState(Target))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Gets the function that executes the merge
    /// </summary>
    public abstract System.Action ExecuteMerge();

    public MergeAction MergeAction { get; }

    public IFieldBusSignalMerger SignalMerger { get; }

    /// <summary>
    /// Gets the source node
    /// </summary>
    public IDtmTreeNodeProxy Source { get; }

    /// <summary>
    /// Gets the target node
    /// </summary>
    public IDtmTreeNodeProxy Target { get; }

    /// <summary>
    /// Adds the source as a new child of the target's parent, so Target here stands for the
    /// position to add into and must have an active parent.
    /// </summary>
    public virtual bool AddExecute()
    {
      var result = Target.Parent.AddChild(SignalMerger, Source) != null;
      Logger.AddInfo("AddChildToParent", Source.DisplayName, Target.Parent.DisplayName);
      return result;
    }

    public virtual bool ReplaceExecute() => Target.Replace(SignalMerger, Source) != null;

    public virtual bool ChangeExecute() => true;

    /// <summary>
    /// Children are deleted one by one before the node itself, and each deletion is logged under
    /// its own parent.
    /// </summary>
    public virtual bool DeleteExecute()
    {
      if (Target.Nodes != null)
      {
        foreach (var virtualDtmTreeNodeProxy in Target.Nodes)
        {
          virtualDtmTreeNodeProxy.Delete();
          Logger.AddInfo("DeleteChild", virtualDtmTreeNodeProxy.DisplayName, virtualDtmTreeNodeProxy.Parent.DisplayName);
        }
      }

      // The logged result is that of the node's own deletion only; the result of deleting a child
      // is not checked.
      var delRes = Target.Delete();
      Logger.AddInfo("DeleteChild", Target.DisplayName, Target.Parent.DisplayName);
      return delRes;
    }

    /// <summary>
    /// Recursive check: a node counts as configured only if it and every descendant report
    /// IsConfigured. A single unconfigured leaf blocks the whole merge.
    /// </summary>
    private static bool HasDtmConfiguredState(IDtmTreeNodeProxy dtmProxy)
    {
      if (!dtmProxy.IsConfigured)
      {
        return false;
      }

      // Nodes must not be null here, unlike in DeleteExecute, or the check throws.
      foreach (var child in dtmProxy.Nodes)
      {
        if (!HasDtmConfiguredState(child))
        {
          return false;
        }
      }

      return true;
    }
  }
}
