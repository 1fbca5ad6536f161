/*
 * Top of the merge tree: pairs the child DTMs of a target and a source node and creates one
 * protocol-specific merge node per pair. A DTM present on only one side is paired with a virtual
 * placeholder hung under this root's own Target or Source. Each child merge node builds its own
 * children before it is added. The root holds no configuration of its own, so it differs only
 * through its children and produces no tasks itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Dtms.Common;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeNodes;
using BelneVel.FieldbusMerge.Model.EtherCat.TreeNodes;
using BelneVel.FieldbusMerge.Model.EtherNetIP.MergeNodes;
using BelneVel.FieldbusMerge.Model.EtherNetIP.TreeNodes;
using BelneVel.FieldbusMerge.Model.Generic.MergeNodes;
using BelneVel.FieldbusMerge.Model.Generic.TreeNodes;
using BelneVel.FieldbusMerge.Model.Profinet.MergeNodes;

namespace BelneVel.FieldbusMerge.Model.Common.MergeNodes
{
  class RootFieldbusMergeNode : BaseFieldbusMergeNode
  {
    internal RootFieldbusMergeNode(IDtmTreeNodeProxy targetDtm, IDtmTreeNodeProxy sourceDtm)
      : base(null, targetDtm, sourceDtm)
    {
      
    }

    public override bool AreConfigurationsDifferent => Children.Any(x => x.AreConfigurationsDifferent);
    public override bool AreConfigurationsDifferentLocal => false;

    public override IEnumerable<IDtmMergeActionTask> GetMergeActionTask()
    {
      throw new NotSupportedException();
    }

    public override void InitializeChildrenList()
    {
      var targetDtm = Target.Nodes;
      var sourceDtm = Source.Nodes;

      // If one side has no node list the other is used as is; otherwise Union keeps target nodes
      // first and adds source nodes not equal under the comparer. Example: target {A, B}, source
      // {B, C} gives A, B, C.
      var mergedChildDtm = targetDtm == null || sourceDtm == null ? targetDtm ?? sourceDtm : targetDtm.Union(sourceDtm, DtmTreeNodeProxy.IdentificationDisplayNameComparer);
      if (mergedChildDtm == null)
        return;

      AddChildren(mergedChildDtm, targetDtm, sourceDtm);
    }

    private void AddChildren(IEnumerable<IDtmTreeNodeProxy> mergedChildDtm, IEnumerable<IDtmTreeNodeProxy> targetChildrenDtms, IEnumerable<IDtmTreeNodeProxy> sourceChildrenDtms)
    {
      foreach (var child in mergedChildDtm)
      {
        // SingleOrDefault throws if a side holds two children equal to the same merged entry.
        var targetDtm = targetChildrenDtms?.SingleOrDefault(d => d.Equals(child));
        var sourceDtm = sourceChildrenDtms?.SingleOrDefault(d => d.Equals(child));

        // When both sides exist, the protocol is taken from the target's DTM.
        var representingDtm = targetDtm ?? sourceDtm;

        if (representingDtm == null)
          continue;

        switch (representingDtm.MasterFieldbusProtocol)
        {
          case BusProtocols.EtherCat:
            InitializeRoot<EtherCatCommunicationTreeNode, EtherCatCommunicationMergeNode>(targetDtm, sourceDtm);
            break;
          case BusProtocols.Profinet:
            InitializeRootProfinet(targetDtm, sourceDtm);
            break;
          case BusProtocols.EtherNetIp:
            InitializeRoot<EtherNetIpCommunicationTreeNode, EtherNetIpMergeNode>(targetDtm, sourceDtm);
            break;
          default:
            InitializeRoot<GenericCommunicationTreeNode, GenericCommunicationMergeNode>(targetDtm, sourceDtm);
            break;
        }
      }
    }

    private void InitializeRoot<TRoot, TMergeNode>(IDtmTreeNodeProxy targetChild, IDtmTreeNodeProxy sourceChild)
      where TRoot : IDtmTreeNodeProxy
      where TMergeNode : IFieldbusMergeNode
    {
      IDtmTreeNodeProxy target = null;
      IDtmTreeNodeProxy source = null;

      // Real sides are wrapped in the protocol's tree node type through its constructor taking the
      // proxy; at least one side is real because the representing DTM was non-null.
      if (targetChild != null)
        target = (IDtmTreeNodeProxy)Activator.CreateInstance(typeof(TRoot), targetChild);
      if (sourceChild != null)
        source = (IDtmTreeNodeProxy)Activator.CreateInstance(typeof(TRoot), sourceChild);

      // A missing side becomes a virtual placeholder partnered with the other side, so A from the
      // example gets a virtual source and later yields Remove, while C gets a virtual target and
      // yields Add.
      if (target == null)
        target = new VirtualDtmTreeNodeProxy(Target, source);

      if (source == null)
        source = new VirtualDtmTreeNodeProxy(Source, target);

      var mergeNode = (IFieldbusMergeNode)Activator.CreateInstance(typeof(TMergeNode), this, target, source);

      // Children are built before the node joins the list, so the root's difference check sees a
      // complete subtree.
      mergeNode.InitializeChildrenList();
      Children.Add(mergeNode);
    }

    private void InitializeRootProfinet(IDtmTreeNodeProxy targetChild, IDtmTreeNodeProxy sourceChild)
    {
      // Profinet uses the child proxies unwrapped and constructs its merge node directly.
      var target = targetChild ?? new VirtualDtmTreeNodeProxy(Target, sourceChild);
      var source = sourceChild ?? new VirtualDtmTreeNodeProxy(Source, targetChild);

      var mergeNode = new ProfinetMergeNode(this, target, source);

      mergeNode.InitializeChildrenList();
      Children.Add(mergeNode);
    }
  }
}
