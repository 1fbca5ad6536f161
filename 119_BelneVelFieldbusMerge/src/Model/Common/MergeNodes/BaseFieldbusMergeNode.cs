/*
 * Base for merge nodes that pair one target-side and one source-side DTM tree node and decide how
 * the target must change to match the source. Either side may be a virtual placeholder for a node
 * that exists on only one side, and identification and icon then come from the other side. Nodes
 * form a tree through Parent and Children, the signal merger is looked up along that chain, and
 * subclasses supply the difference checks and their own tasks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using BelneVel.CoreUtil.Logging;
using BelneVel.Dtms.Base.Description;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeNodes;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.Common.MergeNodes
{
  abstract class BaseFieldbusMergeNode : IFieldbusMergeNode
  {
    protected BaseFieldbusMergeNode(IFieldbusMergeNode parent, IDtmTreeNodeProxy target, IDtmTreeNodeProxy source)
    {
      if (target == null)
        throw new ArgumentNullException(nameof(target));
      if (source == null)
        throw new ArgumentNullException(nameof(source));

      Parent = parent;
      Target = target;
      Source = source;

      Children = new List<IFieldbusMergeNode>();
      Logger = new MessageLogger("General", "BelneVel.FieldbusMerge.Properties.Resources");
    }

    public DtmCatalogIdentification Identification
    {
      get
      {
        // A virtual target has no identification of its own, so the source's is used.
        if (Target.IsVirtual)
          return Source.Identification;

        return Target.Identification;
      }
    }

    public IList<IFieldbusMergeNode> Children { get; }

    public virtual Icon Icon
    {
      get
      {
        // Icon fallback order: the target's icon, then the source's, then a default icon chosen by
        // the target's DTM type and master protocol.
        if (Target.Icon != null)
          return Target.Icon;
        if (Source.Icon != null)
          return Source.Icon;

        Icon tempIcon;
        if (Target.DtmType == Syritia.Fdt.Container.DtmType.Communication)
          tempIcon = DtmIconFactory.GetCommunicationDtmIcon(Target.MasterFieldbusProtocol);
        else
          tempIcon = DtmIconFactory.GetDeviceDtmIcon(Target.MasterFieldbusProtocol);

        return tempIcon;
      }
    }

    public virtual string Name => Target.DisplayName;
    public IFieldbusMergeNode Parent { get; }
    public IDtmTreeNodeProxy Source { get; }
    public IDtmTreeNodeProxy Target { get; }

    public virtual MergeAction GetMergeAction()
    {
      // A node present only in the target (virtual source) is removed and one present only in the
      // source is added; with both sides real, Replace is chosen only when the configurations
      // differ.
      if (Source.IsVirtual)
        return MergeAction.Remove;

      if (Target.IsVirtual)
        return MergeAction.Add;

      if (AreConfigurationsDifferent == false)
        return MergeAction.None;

      return MergeAction.Replace;
    }

    public virtual void InitializeChildrenList()
    {
      // The base class does not handle children, so every child of each real side is only logged
      // as an unknown node.
      EnumerateUnknownNodes(Target);
      EnumerateUnknownNodes(Source);
    }

    public virtual void ResetState()
    {
      foreach (var node in Children)
      {
        node.ResetState();
      }
    }

    public abstract IEnumerable<IDtmMergeActionTask> GetMergeActionTask();
    public abstract bool AreConfigurationsDifferent { get; }
    public abstract bool AreConfigurationsDifferentLocal { get; }

    protected IEnumerable<IDtmMergeActionTask> ChildrenActionTasks
    {
      get
      {
        // Lazily yields, in child order, the tasks of only those children whose configurations
        // differ.
        foreach (var child in Children.Where(x => x.AreConfigurationsDifferent))
        {
          foreach (var task in child.GetMergeActionTask())
          {
            yield return task;
          }
        }
      }
    }

    private void EnumerateUnknownNodes(IDtmTreeNodeProxy sideNode)
    {
      if (sideNode.IsVirtual)
        return;

      foreach (var node in sideNode.Nodes)
      {
        Logger.AddWarning("UnknownNode", node.DisplayName);
      }
    }


    private IFieldBusSignalMerger signalMerger;

    public IFieldBusSignalMerger SignalMerger
    {
      // Falls back to the parent's merger, so a merger set once on the root is seen by the whole
      // subtree; null if no node up the chain has one.
      get => signalMerger ?? Parent?.SignalMerger;
      set => signalMerger = value;
    }

    protected readonly IMessageLogger Logger;
  }
}
