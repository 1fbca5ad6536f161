/*
 * Builds and drives the merge subtree for an EtherCAT gateway device whose children are terminals
 * or nested gateways. InitializeChildrenList adds a device configuration node when both sides are
 * real, unions the child DTMs of both sides, and passes each one to AddMergedChild. AddMergedChild
 * wraps each real side in a type-specific tree node, fills a missing side with a virtual proxy,
 * and picks a terminal or gateway merge node from the DTM type. Whether the gateway differs is the
 * cached OR of its children. On Change, tasks come only from differing children; on Add or Delete,
 * one EtherCatDeviceMergeTask covers the whole gateway.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.DeviceNet.MergeNodes;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeTasks;
using BelneVel.FieldbusMerge.Model.EtherCat.TreeNodes;
using BelneVel.FieldbusMerge.Model.Generic.MergeNodes;
using BelneVel.FieldbusMerge.Model.Profibus.MergeNodes;
using BelneVel.FieldbusMerge.Model.Profibus.TreeNodes;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeNodes
{
    internal class EtherCatGatewayDeviceMergeNode : BaseConfigurationFieldbusMergeNode
    {
        private readonly IConfigMergeService mergeService;

        /// <summary>
        /// Cached OR of the children's differences. It is computed on the first read and then kept,
        /// so the children must already be built by then.
        /// </summary>
        private bool? areConfigurationsDifferent;

        internal EtherCatGatewayDeviceMergeNode(IFieldbusMergeNode parent, IDtmTreeNodeProxy targetDtm, IDtmTreeNodeProxy sourceDtm) : base(parent, targetDtm, sourceDtm)
        {
            mergeService = new EtherCatFdtConfigMergeService(SignalMerger);
        }

        public override bool AreConfigurationsDifferent
        {
            get
            {
                if (!areConfigurationsDifferent.HasValue)
                {
                    areConfigurationsDifferent = Children.Any(x => x.AreConfigurationsDifferent);
                }

                return areConfigurationsDifferent.Value;
            }
        }

        /// <summary>
        /// The gateway compares nothing itself; its own configuration is compared by the
        /// EtherCatDeviceConfigMergeNode child.
        /// </summary>
        public override bool AreConfigurationsDifferentLocal => false;

        public override IEnumerable<IDtmMergeActionTask> GetMergeActionTask()
        {
            var action = GetMergeAction();
            switch (action)
            {
                case MergeAction.Change:
                    // Children that compare equal are skipped, so their task lists are never
                    // requested.
                    foreach (var child in Children.Where(mergeTreeNode => mergeTreeNode.AreConfigurationsDifferent))
                    {
                        foreach (var actionTask in child.GetMergeActionTask())
                        {
                            yield return actionTask;
                        }
                    }
                    break;
                case MergeAction.Add:
                case MergeAction.Delete:
                    // This task receives the FDT config service created in the constructor.
                    // NoAction matches no case and yields nothing.
                    yield return new EtherCatDeviceMergeTask(SignalMerger, mergeService, GetMergeAction(), Target, Source);
                    break;
            }
        }

        public override void InitializeChildrenList()
        {
            IEnumerable<IDtmTreeNodeProxy> mergedChildDtms;
            if ((Target != null) && (Source != null))
            {
                // The configuration node is added only when both sides are real, because a virtual
                // side has no configuration to compare.
                if (!Target.IsVirtual && !Source.IsVirtual)
                {
                    Children.Add(new EtherCatDeviceConfigMergeNode(this, Target, Source));
                }

                // The target order is kept and source-only children are appended after it; entries
                // that are equal by identification and display name appear once.
                mergedChildDtms = Target.Nodes.Union(Source.Nodes, DtmTreeNodeProxy.IdentificationDisplayNameComparer);
            }
            else
            {
                // With only one side present, that side's children are used directly. The result
                // is null when both sides are null, which leads to the early return below.
                mergedChildDtms = Target != null ? Target.Nodes : Source?.Nodes;
            }

            if (mergedChildDtms == null)
            {
                return;
            }

            AddMergedChildren(mergedChildDtms);
        }

        /// <summary>
        /// Wraps a raw child DTM in the tree node type used for merging. Device DTMs become
        /// terminal tree nodes, and Gateway DTMs become Profibus or generic gateway tree nodes
        /// depending on their supported protocols. Bus and Root DTMs throw
        /// InvalidOperationException, and any other type throws NotSupportedException.
        /// </summary>
        private static IDtmTreeNodeProxy CreateNode(IDtmTreeNodeProxy child)
        {
            IDtmTreeNodeProxy node;
            switch (child.DtmType)
            {
                case Syritia.Fdt.Container.DtmType.Device:
                {
                    node = new EtherCatTerminalTreeNode(child);
                    break;
                }
                case Syritia.Fdt.Container.DtmType.Gateway:
                {
                    var protocols = child.SupportedFieldbusProtocols.ToList();
                    // Profibus is tested first, so a gateway that lists both Profibus and
                    // DeviceNet gets the Profibus wrapper.
                    if (protocols.Contains(Dtms.Common.BusProtocols.Profibus))
                    {
                        node = new EtherCatProfibusGatewayTreeNode(child);
                    }
                    else if (protocols.Contains(Dtms.Common.BusProtocols.DeviceNet))
                    {
                        node = new EtherCatGatewayTreeNode(child);
                    }
                    else
                    {
                        node = new EtherCatGatewayTreeNode(child);
                    }

                    break;
                }
                case Syritia.Fdt.Container.DtmType.Bus:
                case Syritia.Fdt.Container.DtmType.Root:
                    throw new System.InvalidOperationException();
                default:
                    throw new System.NotSupportedException();
            }

            return node;
        }

        private static bool IsDeviceNetGateway(IDtmTreeNodeProxy treeNode) => treeNode.SupportedFieldbusProtocols.ToList().Contains(Dtms.Common.BusProtocols.DeviceNet);

        private static bool IsProfibusGateway(IDtmTreeNodeProxy treeNode)
        {
            var protocols = treeNode.SupportedFieldbusProtocols.ToList();
            // A gateway that supports Sercos3 also takes the Profibus gateway merge path.
            return protocols.Contains(Dtms.Common.BusProtocols.Profibus) || protocols.Contains(Dtms.Common.BusProtocols.Sercos3);
        }

        private void AddMergedChild(IDtmTreeNodeProxy child)
        {
            var targetChild = Target?.Nodes.SingleOrDefault(d => d.Equals(child));
            var sourceChild = Source?.Nodes.SingleOrDefault(d => d.Equals(child));
            // The virtual proxy wraps the other side's raw child, not the tree node that
            // CreateNode produced for it.
            var targetTreeNode = targetChild != null ? CreateNode(targetChild) : new VirtualDtmTreeNodeProxy(Target, sourceChild);
            var sourceTreeNode = sourceChild != null ? CreateNode(sourceChild) : new VirtualDtmTreeNodeProxy(Source, targetChild);

            // The type is taken from the target child first, then from the source child. If
            // neither is present or the type is not Device or Gateway, the default case throws.
            var protocolType = targetChild?.DtmType ?? sourceChild?.DtmType;
            IFieldbusMergeNode mergeNode;

            switch (protocolType)
            {
                case Syritia.Fdt.Container.DtmType.Device:
                    mergeNode = new EtherCatTerminalMergeNode(this, targetTreeNode, sourceTreeNode);
                    break;
                case Syritia.Fdt.Container.DtmType.Gateway:
                    mergeNode = InitializeGateway(targetTreeNode, sourceTreeNode);
                    break;
                default:
                    throw new System.InvalidOperationException();
            }

            mergeNode.InitializeChildrenList();
            Children.Add(mergeNode);
        }

        private void AddMergedChildren(IEnumerable<IDtmTreeNodeProxy> mergedChildDtm)
        {
            foreach (var dtmCommunication in mergedChildDtm)
            {
                AddMergedChild(dtmCommunication);
            }
        }

        /// <summary>
        /// Chooses the merge node from the protocols reported by the target-side node. That node is
        /// a virtual proxy when the gateway exists only in the source. Profibus or Sercos3 is
        /// tested before DeviceNet, and anything else falls back to the generic gateway node.
        /// </summary>
        private IFieldbusMergeNode InitializeGateway(IDtmTreeNodeProxy targetChild, IDtmTreeNodeProxy sourceChild)
        {
            IFieldbusMergeNode mergeNode;
            if (IsProfibusGateway(targetChild))
            {
                mergeNode = new EtherCatProfibusGatewayMergeNode(this, targetChild, sourceChild);
            }
            else if (IsDeviceNetGateway(targetChild))
            {
                mergeNode = new DeviceNetGatewayMergeNode(this, targetChild, sourceChild);
            }
            else
            {
                mergeNode = new GenericGatewayMergeNode(this, targetChild, sourceChild);
            }
            return mergeNode;
        }
    }
}
