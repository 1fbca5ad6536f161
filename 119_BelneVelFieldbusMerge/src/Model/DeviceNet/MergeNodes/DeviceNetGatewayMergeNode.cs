/*
 * Builds and drives the merge node for a DeviceNet gateway that may exist on the left (target),
 * the right (source) or both sides of a merge. InitializeChildrenList adds two configuration nodes
 * and then one device merge node per child DTM. It pairs children across the sides and fills a
 * missing side with a virtual placeholder. The local difference check is cached on first read;
 * together with the node's chosen merge action, it decides which tasks GetMergeActionTask yields.
 * GetDifferenceInformation reports a whole-node add or removal when one side is virtual; otherwise
 * it returns the merge service's detailed differences followed by the base class's.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.CoreUtil.Logging;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeTasks;
using BelneVel.FieldbusMerge.Model.DeviceNet.TreeNodes;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeTasks;
using BelneVel.FieldbusMerge.Utils;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.DeviceNet.MergeNodes
{
    /// <summary>
    /// Provides all information for merging with the corresponding children.
    /// </summary>
    internal class DeviceNetGatewayMergeNode : BaseConfigurationFieldbusMergeNode
    {
        /// <summary>
        /// Cache for AreConfigurationsDifferentLocal: null until the first read, then kept for the
        /// life of the node, since nothing here resets it.
        /// </summary>
        private bool? areConfigurationsDifferent;

        /// <summary>
        /// Comparison and merge service shared by the difference checks and by every
        /// EtherCatDeviceMergeTask this node yields.
        /// </summary>
        private readonly IConfigMergeService mergeService;

        /// <summary>
        /// Initializes an instance of the <see cref="DeviceNetGatewayMergeNode"/> class.
        /// </summary>
        /// <param name="parent">The direct parent node.</param>
        /// <param name="target">
        /// Left node from the merge dialog (this node should be displayed on the left side),
        /// can be null (if the other node is the only existing node in this level of the tree).
        /// </param>
        /// <param name="source">
        /// Right node from the merge dialog (this node should be displayed on the right side),
        /// can be null (if the other node is the only existing node in this level of the tree).
        /// </param>
        public DeviceNetGatewayMergeNode(IFieldbusMergeNode parent, IDtmTreeNodeProxy target, IDtmTreeNodeProxy source)
            : base(parent, target, source)
        {
            mergeService = new EtherCatFdtConfigMergeService(SignalMerger);
        }

        /// <inheritdoc/>
        public override bool AreConfigurationsDifferentLocal
        {
            get
            {
                if (!areConfigurationsDifferent.HasValue)
                {
                    // A virtual side stands for a gateway missing on that side, so the node counts
                    // as different without asking the service.
                    if (Target.IsVirtual || Source.IsVirtual)
                    {
                        areConfigurationsDifferent = true;
                    }
                    else
                    {
                        areConfigurationsDifferent = !mergeService.HasSameInformation(Source, Target);
                    }
                }

                return areConfigurationsDifferent.Value;
            }
        }

        /// <inheritdoc/>
        public override bool AreConfigurationsDifferent
        {
            // True when this node or any child differs; the local value is cached, while the
            // children are asked on every read.
            get { return Children.Any(x => x.AreConfigurationsDifferent) || AreConfigurationsDifferentLocal; }
        }

        /// <inheritdoc/>
        public override IEnumerable<IDtmMergeActionTask> GetMergeActionTask()
        {
            // As an iterator, the switch runs only when the result is enumerated, so an
            // unsupported action throws NotSupportedException at that point, not at the call.
            switch (GetMergeAction())
            {
                // Undefined yields no tasks, not even the children's.
                case MergeAction.Undefined:
                    break;
                case MergeAction.LeftToRight:
                {
                    // Left to right adds a gateway task only when this node's own configuration
                    // differs, but always passes on the children's tasks.
                    if (AreConfigurationsDifferentLocal)
                    {
                        yield return new EtherCatDeviceMergeTask(SignalMerger, mergeService, MergeAction.LeftToRight, Target, Source);
                    }

                    foreach (var mergeActionTask in ChildrenActionTasks)
                    {
                        yield return mergeActionTask;
                    }

                    break;
                }

                case MergeAction.RightToLeft:
                {
                    // When the target's parent is virtual, the node is added through
                    // VirtualNodeAddTask; Target is cast with as, so a target that is not a
                    // VirtualDtmTreeNodeProxy is passed as null. Children's tasks are not yielded
                    // in this direction.
                    if (Target.Parent.IsVirtual)
                    {
                        yield return new VirtualNodeAddTask(SignalMerger, Target as VirtualDtmTreeNodeProxy);
                    }
                    else
                    {
                        yield return new EtherCatDeviceMergeTask(SignalMerger, mergeService, MergeAction.RightToLeft, Target, Source);
                    }

                    break;
                }

                case MergeAction.MergeInformation:
                {
                    // Merge information yields one task for this node only.
                    yield return new EtherCatDeviceMergeTask(SignalMerger, mergeService, MergeAction.MergeInformation, Target, Source);
                    break;
                }

                default:
                    throw new NotSupportedException();
            }
        }

        /// <inheritdoc/>
        public override void InitializeChildrenList()
        {
            if (Target == null && Source == null)
            {
                return; // If no Master was present in merge container we exit here
            }

            // The two configuration nodes are added first, each initialized before it joins
            // Children, so they come before the device nodes.
            DeviceNetGatewayConfigGatewayMergeNode configGatewayMergeNode = new DeviceNetGatewayConfigGatewayMergeNode(this, Target, Source);
            configGatewayMergeNode.InitializeChildrenList();
            Children.Add(configGatewayMergeNode);

            DeviceNetGatewayConfigSlavesMergeNode configSlavesMergeNode = new DeviceNetGatewayConfigSlavesMergeNode(this, Target, Source);
            configSlavesMergeNode.InitializeChildrenList();
            Children.Add(configSlavesMergeNode);

            IEnumerable<IDtmTreeNodeProxy> targetChildren = Target?.Nodes;
            IEnumerable<IDtmTreeNodeProxy> sourceChildren = Source?.Nodes;
            // With one side missing, the other side's nodes are taken as they are; with both sides
            // present, Union keeps one node per match of the identification-without-version
            // comparer, target nodes first. Example: target children P and Q and a source child
            // matching Q plus R give P, Q, R.
            IEnumerable<IDtmTreeNodeProxy> mergeChildrenDtm = targetChildren == null ? sourceChildren : (sourceChildren == null ? targetChildren : targetChildren.Union(sourceChildren, DtmTreeNodeProxy.IdentificationWithoutVersionComparer));

            if (mergeChildrenDtm != null)
            {
                AddChildren(mergeChildrenDtm, targetChildren, sourceChildren);
            }
        }

        /// <inheritdoc />
        public override IEnumerable<IDifferenceInformation> GetDifferenceInformation(Predicate<DifferenceInformationType> filter)
        {
            // Source is checked first, so when both sides are virtual the node is reported as
            // removed.
            if (Source.IsVirtual)
            {
                yield return new DifferenceInformation(Target.DisplayName, DifferenceInformationType.Removed);
                yield break;
            }

            if (Target.IsVirtual)
            {
                yield return new DifferenceInformation(Source.DisplayName, DifferenceInformationType.Added);
                yield break;
            }

            // Both sides are real: the service's detailed differences come before those of the
            // base class.
            foreach (IDifferenceInformation differenceInformation in mergeService.GetDetailedDifferencesInformation(filter, Source, Target))
            {
                yield return differenceInformation;
            }

            foreach (var differenceInformation in base.GetDifferenceInformation(filter))
            {
                yield return differenceInformation;
            }
        }

        private void AddChildren(IEnumerable<IDtmTreeNodeProxy> mergedChildDtm, IEnumerable<IDtmTreeNodeProxy> targetChildren, IEnumerable<IDtmTreeNodeProxy> sourceChildren)
        {
            foreach (IDtmTreeNodeProxy child in mergedChildDtm)
            {
                // SingleOrDefault throws InvalidOperationException if one side holds two children
                // that match the same merged child.
                var leftChild = targetChildren?.SingleOrDefault(d => IsSameDTM(d, child));
                var rightChild = sourceChildren?.SingleOrDefault(d => IsSameDTM(d, child));
                IDtmTreeNodeProxy leftNode = null;
                if (leftChild != null)
                {
                    leftNode = new DeviceNetDeviceTreeNode(leftChild);
                }

                IDtmTreeNodeProxy rightNode = null;
                if (rightChild != null)
                {
                    rightNode = new DeviceNetDeviceTreeNode(rightChild);
                }

                // At least one side matched because the merged child came from one of the lists;
                // the missing side becomes a virtual placeholder under that side's gateway, linked
                // to the real node.
                if (leftNode == null)
                {
                    leftNode = new VirtualDtmTreeNodeProxy(Target, rightNode);
                }

                if (rightNode == null)
                {
                    rightNode = new VirtualDtmTreeNodeProxy(Source, leftNode);
                }

                // Each device node builds its own subtree before it is added.
                var mergeNode = new DeviceNetDeviceMergeNode(this, leftNode, rightNode);
                mergeNode.InitializeChildrenList();
                Children.Add(mergeNode);
            }
        }

        /// <summary>
        /// Uses the same comparer as the Union in InitializeChildrenList, so pairing agrees with
        /// the de-duplication.
        /// </summary>
        private bool IsSameDTM(IDtmTreeNodeProxy a, IDtmTreeNodeProxy b)
        {
            return DtmTreeNodeProxy.IdentificationWithoutVersionComparer.Equals(a, b);
        }
    }
}
