/*
 * Represents one EtherCAT device in a merge tree that pairs a target DTM node with a source DTM
 * node. Whether the two differ is computed once through an EtherCatFdtConfigMergeService, cached,
 * and then combined with the answers of the child merge nodes. InitializeChildrenList pairs the
 * children of both sides. It fills a missing side with a virtual proxy and builds a gateway merge
 * node for each driver and a terminal merge node for each router, recursing into each new child.
 * The merge action from the base class then selects which difference entries and merge tasks are
 * produced.
 */
using System.Collections.Generic;
using System.Linq;
using Syritia.Fdt.Container;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeTasks;
using BelneVel.FieldbusMerge.Model.DeviceNet.MergeNodes;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeTasks;
using BelneVel.FieldbusMerge.Model.EtherCat.TreeNodes;
using BelneVel.FieldbusMerge.Model.Generic.MergeNodes;
using BelneVel.FieldbusMerge.Model.Profibus.MergeNodes;
using BelneVel.FieldbusMerge.Model.Profibus.TreeNodes;
using BelneVel.FieldbusMerge.Utils;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeNodes
{
    internal class EtherCatDeviceMergeNode : BaseConfigurationFieldbusMergeNode
    {
        /// <summary>
        /// Null until AreConfigurationsDifferentLocal first runs; afterwards holds its cached
        /// result, which GetMergeActionTask reads directly.
        /// </summary>
        private bool? areConfigurationsDifferent;
        private readonly IConfigMergeService mergeService;

        internal EtherCatDeviceMergeNode(IFieldbusMergeNode parent, IDtmTreeNodeProxy targetDtm, IDtmTreeNodeProxy sourceDtm) : base(parent, targetDtm, sourceDtm)
        {
            // SignalMerger comes from the base class; this one service instance is handed to every
            // EtherCatDeviceMergeTask the node creates.
            mergeService = new EtherCatFdtConfigMergeService(SignalMerger);
        }

        public override bool AreConfigurationsDifferent
        {
            get
            {
                // The local check runs first and unconditionally, so the cached flag is filled
                // even when a child already reports a difference; GetMergeActionTask depends on
                // that cache.
                var differsLocally = AreConfigurationsDifferentLocal;
                if (Children.Any(x => x.AreConfigurationsDifferent))
                    return true;
                return differsLocally;
            }
        }

        public override bool AreConfigurationsDifferentLocal
        {
            get
            {
                if (!this.areConfigurationsDifferent.HasValue)
                {
                    // A virtual side means the device exists on only one side, so the pair counts
                    // as different without asking the merge service.
                    if (Target.IsVirtual || Source.IsVirtual)
                    {
                        this.areConfigurationsDifferent = true;
                    }
                    else
                    {
                        this.areConfigurationsDifferent = !this.mergeService.HasSameInformation(Source, Target);
                    }

                }
                return this.areConfigurationsDifferent.Value;
            }
        }


        /// <summary>
        /// Lazily yields entries by merge action: for Merge, the service's detailed differences
        /// come before the base class entries; DeleteTargetAddSource and Add each yield one
        /// missing-node entry; None yields nothing.
        /// </summary>
        public override IEnumerable<IDifferenceInformation> GetDifferenceInformation(System.Predicate<DifferenceInformationType> filter)
        {
            switch (GetMergeAction())
            {
                case MergeAction.Merge:
                    foreach (var info in this.mergeService.GetDetailedDifferencesInformation(filter, Source, Target))
                    {
                        yield return info;
                    }
                    foreach (var info in base.GetDifferenceInformation(filter))
                        yield return info;
                    break;
                case MergeAction.DeleteTargetAddSource:
                    yield return new DifferenceInformation(Source.DisplayName, DifferenceInformationType.SourceMissing);
                    break;
                case MergeAction.Add:
                    yield return new DifferenceInformation(Target.DisplayName, DifferenceInformationType.TargetMissing);
                    break;
            }
        }

        public override IEnumerable<IDtmMergeActionTask> GetMergeActionTask()
        {
            var mergeAction = GetMergeAction();
            switch (mergeAction)
            {
                case MergeAction.Merge:
                    // Reads the cached field, not the property, so the device's own task appears
                    // only if AreConfigurationsDifferentLocal was evaluated earlier and found a
                    // difference; child tasks are yielded either way.
                    if (this.areConfigurationsDifferent.HasValue && this.areConfigurationsDifferent.Value)
                    {
                        yield return new EtherCatDeviceMergeTask(SignalMerger, mergeService, mergeAction, Target, Source);
                    }
                    foreach (var item in ChildrenActionTasks)
                    {
                        yield return item;
                    }
                    break;
                case MergeAction.DeleteTargetAddSource:
                    // When the target's parent is itself virtual, a VirtualNodeAddTask for the
                    // target takes the place of a device merge task.
                    if (Target.Parent.IsVirtual)
                    {
                        yield return new VirtualNodeAddTask(SignalMerger, Target as IVirtualDtmTreeNodeProxy);
                    }
                    else
                    {
                        yield return new EtherCatDeviceMergeTask(SignalMerger, mergeService, mergeAction, Target, Source);
                    }
                    break;
                case MergeAction.Add:
                    yield return new EtherCatDeviceMergeTask(SignalMerger, mergeService, mergeAction, Target, Source);
                    break;
                case MergeAction.None:
                    break;
                default:
                    throw new System.NotSupportedException();
            }
        }

        public override void InitializeChildrenList()
        {
            IEnumerable<IDtmTreeNodeProxy> mergedChildDtm;
            if (Target != null && Source != null)
            {
                // Children present on both sides collapse into one entry under
                // IdentificationDisplayNameComparer; with target children A,B and source children
                // B,C the result is A,B,C in that order.
                mergedChildDtm = Target.Nodes.Union(Source.Nodes, DtmTreeNodeProxy.IdentificationDisplayNameComparer);
            }
            else
            {
                // With only one side present its children are used as they are; with neither, no
                // children are added.
                mergedChildDtm = Target != null ? Target.Nodes : Source?.Nodes;
            }
            if (mergedChildDtm == null)
            {
                return;
            }
            AddMergedChildren(mergedChildDtm);
        }

        private void AddMergedChildren(IEnumerable<IDtmTreeNodeProxy> mergedChildDtm)
        {
            foreach (var child in mergedChildDtm)
            {
                AddMergedChild(child);
            }
        }

        private void AddMergedChild(IDtmTreeNodeProxy child)
        {
            // Each side is searched with Equals; SingleOrDefault throws if a side holds more than
            // one match and gives null when the child exists only on the other side.
            var targetChild = Target?.Nodes.SingleOrDefault(d => d.Equals(child));
            var sourceChild = Source?.Nodes.SingleOrDefault(d => d.Equals(child));

            // A side without the child gets a virtual proxy under that side's node, built from the
            // counterpart that does exist.
            var target = targetChild == null
                            ? new VirtualDtmTreeNodeProxy(Target, sourceChild)
                            : CreateNode(targetChild);
            var source = sourceChild == null
                            ? new VirtualDtmTreeNodeProxy(Source, targetChild)
                            : CreateNode(sourceChild);
            // The type is taken from the target child when it exists, otherwise from the source
            // child; a missing type ends in InvalidOperationException.
            var dtmType = targetChild == null ? sourceChild?.DtmType : targetChild.DtmType;
            if (dtmType == null)
                throw new System.InvalidOperationException();

            IFieldbusMergeNode newChild;
            switch (dtmType.Value)
            {
                case DtmType.Driver:
                    newChild = InitializeGateway(target, source);
                    break;
                case DtmType.Router:
                    newChild = new EtherCatTerminalMergeNode(this, target, source);
                    break;
                default:
                    throw new System.InvalidOperationException();
            }
            // Children are built depth first: each new child fills its own subtree before it is
            // added here.
            newChild.InitializeChildrenList();
            Children.Add(newChild);
        }

        /// <summary>
        /// A driver listing PROFIBUS becomes EtherCatProfibusGatewayTreeNode, any other driver,
        /// DeviceNet included, becomes EtherCatGatewayTreeNode, and a router becomes
        /// EtherCatTerminalTreeNode; user-defined and device nodes throw InvalidOperationException,
        /// other types NotSupportedException.
        /// </summary>
        private static IDtmTreeNodeProxy CreateNode(IDtmTreeNodeProxy child)
        {
            IDtmTreeNodeProxy child2;
            switch (child.DtmType)
            {
                case DtmType.Driver:
                    var protocols = child.SupportedFieldbusProtocols.ToList();
                    if (protocols.Contains(BusProtocols.PROFIBUS))
                    {
                        child2 = new EtherCatProfibusGatewayTreeNode(child);
                    }
                    else if (protocols.Contains(BusProtocols.DeviceNet))
                    {
                        child2 = new EtherCatGatewayTreeNode(child);
                    }
                    else
                    {
                        child2 = new EtherCatGatewayTreeNode(child);
                    }
                    break;
                case DtmType.Router:
                    child2 = new EtherCatTerminalTreeNode(child);
                    break;
                case DtmType.UserDefined:
                case DtmType.Device:
                    throw new System.InvalidOperationException();
                default:
                    throw new System.NotSupportedException();
            }
            return child2;
        }

        private static bool IsDeviceNetGateway(IDtmTreeNodeProxy treeNode)
        {
            return treeNode.SupportedFieldbusProtocols.ToList().Contains(BusProtocols.DeviceNet);
        }

        private static bool IsProfibusGateway(IDtmTreeNodeProxy treeNode)
        {
            var protocols = treeNode.SupportedFieldbusProtocols.ToList();
            // IP counts here as well, so a node listing IP gets EtherCatProfibusGatewayMergeNode.
            return protocols.Contains(BusProtocols.PROFIBUS) || protocols.Contains(BusProtocols.IP);
        }

        /// <summary>
        /// Protocols of the target child are checked in order, PROFIBUS or IP first, then
        /// DeviceNet, else generic; a node listing both PROFIBUS and DeviceNet therefore gets the
        /// PROFIBUS merge node.
        /// </summary>
        private IFieldbusMergeNode InitializeGateway(IDtmTreeNodeProxy targetChild, IDtmTreeNodeProxy sourceChild)
        {
            IFieldbusMergeNode node;
            if (IsProfibusGateway(targetChild))
            {
                node = new EtherCatProfibusGatewayMergeNode(this, targetChild, sourceChild);
            }
            else if (IsDeviceNetGateway(targetChild))
            {
                node = new DeviceNetGatewayMergeNode(this, targetChild, sourceChild);
            }
            else
            {
                node = new GenericGatewayMergeNode(this, targetChild, sourceChild);
            }
            return node;
        }
    }
}
