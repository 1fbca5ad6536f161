/*
 * Builds the merge subtree for an EtherCAT communication DTM. It pairs the child devices of the
 * target and source sides and wraps each pair in a device or gateway merge node. Children are
 * matched by identification and display name, a missing side is filled with a virtual proxy, and
 * each child node is initialised recursively before it is added. Whether this node differs is
 * derived from its children and cached, so InitializeChildrenList must run before
 * AreConfigurationsDifferent is first read. On Change, the tasks from ChildrenActionTasks are
 * passed through; otherwise one EtherCatCommunicationMergeTask covers the whole node.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeTasks;
using BelneVel.FieldbusMerge.Model.EtherCat.TreeNodes;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeNodes
{
    internal class EtherCatCommunicationMergeNode : BaseConfigurationFieldbusMergeNode
    {
        /// <summary>
        /// Cached OR of the children's differences. Once set it is never recomputed, even if
        /// Children changes later.
        /// </summary>
        private bool? areConfigurationsDifferent;

        public EtherCatCommunicationMergeNode(IFieldbusMergeNode parent, IDtmTreeNodeProxy targetDtm, IDtmTreeNodeProxy sourceDtm) : base(parent, targetDtm, sourceDtm)
        {
        }

        public override bool AreConfigurationsDifferent
        {
            get
            {
                if (!areConfigurationsDifferent.HasValue)
                {
                    // An empty child list gives false, so reading this before the children are
                    // built fixes the answer at false.
                    areConfigurationsDifferent = Children.Any(x => x.AreConfigurationsDifferent);
                }

                return areConfigurationsDifferent.Value;
            }
        }

        /// <summary>
        /// This node compares no settings of its own; every difference it reports comes from its
        /// children.
        /// </summary>
        public override bool AreConfigurationsDifferentLocal => false;

        /// <summary>
        /// Reads the source node when the target is virtual, and tests whether that DTM's original
        /// name contains "SYS-X44".
        /// </summary>
        private bool IsExtensionBus
        {
            get
            {
                var node = Target;
                if (Target.IsVirtual)
                {
                    node = Source;
                }

                return node.DtmProxy.OriginalName.Contains("SYS-X44");
            }
        }

        public override IEnumerable<IDtmMergeActionTask> GetMergeActionTask()
        {
            var mergeAction = GetMergeAction();

            if (mergeAction == MergeAction.Change)
            {
                foreach (var childActionTask in ChildrenActionTasks)
                {
                    yield return childActionTask;
                }
            }
            else
            {
                yield return new EtherCatCommunicationMergeTask(SignalMerger, mergeAction, Target, Source);
            }
        }

        public override void InitializeChildrenList()
        {
            if ((Target == null) && (Source == null))
            {
                return;
            }

            // For such a bus with both sides real, a driver options node is added first, so its
            // settings are compared alongside the devices.
            if (IsExtensionBus && !Target.IsVirtual && !Source.IsVirtual)
            {
                var driverOption = new DriverOptionsMergeNode(null, Target, Source);
                Children.Add(driverOption);
            }

            var targetChildDtms = Target?.Nodes;
            var sourceChildDtms = Source?.Nodes;

            IEnumerable<IDtmTreeNodeProxy> mergedChildDtms;
            if (targetChildDtms == null)
            {
                mergedChildDtms = sourceChildDtms;
            }
            else if (sourceChildDtms == null)
            {
                mergedChildDtms = targetChildDtms;
            }
            else
            {
                // Union keeps the target order and appends source-only devices, dropping
                // duplicates by the comparer. For example, target {A, B} and source {B, C} give A,
                // B, C.
                mergedChildDtms = targetChildDtms.Union(sourceChildDtms, DtmTreeNodeProxy.IdentificationDisplayNameComparer);
            }

            if (mergedChildDtms == null)
            {
                return;
            }

            foreach (var child in mergedChildDtms)
            {
                // Each merged entry is looked up on both sides. The lookup yields null on the side
                // where the device is absent, and SingleOrDefault throws if one side holds two
                // equal children.
                var targetChild = targetChildDtms?.SingleOrDefault(d => d.Equals(child));
                var sourceChild = sourceChildDtms?.SingleOrDefault(d => d.Equals(child));

                IDtmTreeNodeProxy targetTreeNode = null;
                if (targetChild != null)
                {
                    targetTreeNode = new EtherCatDeviceTreeNode(targetChild);
                }

                IDtmTreeNodeProxy sourceTreeNode = null;
                if (sourceChild != null)
                {
                    sourceTreeNode = new EtherCatDeviceTreeNode(sourceChild);
                }

                // A virtual proxy under the other side's parent stands in for the missing device,
                // so both arguments passed to the merge node are non-null.
                if (targetTreeNode == null)
                {
                    targetTreeNode = new VirtualDtmTreeNodeProxy(Target, sourceTreeNode);
                }

                if (sourceTreeNode == null)
                {
                    sourceTreeNode = new VirtualDtmTreeNodeProxy(Source, targetTreeNode);
                }

                IFieldbusMergeNode deviceMergeNode;
                // A gateway counts as a gateway only when it has child nodes on at least one side;
                // a gateway with no children on either side gets a plain device merge node.
                if ((targetTreeNode.DtmType == Syritia.Fdt.Container.DtmType.Gateway && targetTreeNode.Nodes.Any()) ||
                    (sourceTreeNode.DtmType == Syritia.Fdt.Container.DtmType.Gateway && sourceTreeNode.Nodes.Any()))
                {
                    deviceMergeNode = new EtherCatGatewayDeviceMergeNode(this, targetTreeNode, sourceTreeNode);
                }
                else
                {
                    deviceMergeNode = new EtherCatDeviceMergeNode(this, targetTreeNode, sourceTreeNode);
                }

                // Children are built depth-first before they are added, so the subtree is complete
                // before this node's difference flag is read.
                deviceMergeNode.InitializeChildrenList();
                Children.Add(deviceMergeNode);
            }
        }
    }
}
