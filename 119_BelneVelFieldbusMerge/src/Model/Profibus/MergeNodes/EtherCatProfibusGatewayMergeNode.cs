/*
 * Builds and evaluates the merge-tree node for an EtherCAT-to-Profibus gateway, pairing a target
 * and a source tree node. InitializeChildrenList creates the children. When both sides are real it
 * first adds two configuration nodes. It then adds one ProfibusDeviceMergeNode per device found on
 * either side, filling a missing side with a virtual proxy. Difference checks combine the local
 * comparison, done through the EtherCAT merge service and cached, with the children's results.
 * GetMergeActionTask turns the node's merge action into tasks and, for Change, adds the children's
 * tasks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeTasks;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeTasks;
using BelneVel.FieldbusMerge.Model.Profibus.TreeNodes;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.Profibus.MergeNodes
{
    internal class EtherCatProfibusGatewayMergeNode : BaseConfigurationFieldbusMergeNode
    {
        /// <summary>
        /// Cache for AreConfigurationsDifferentLocal. It is null until first read and is only
        /// assigned inside that getter, so once set it stays fixed for the life of the node.
        /// </summary>
        private bool? areConfigurationsDifferent;

        /// <summary>
        /// Created once in the constructor and shared by the difference checks and by every
        /// EtherCatDeviceMergeTask this node yields.
        /// </summary>
        private readonly IConfigMergeService mergeService;

        public EtherCatProfibusGatewayMergeNode(IFieldbusMergeNode parent, IDtmTreeNodeProxy target, IDtmTreeNodeProxy source)
            : base(parent, target, source)
        {
            this.mergeService = new EtherCatFdtConfigMergeService(this.SignalMerger);
        }

        public override bool AreConfigurationsDifferentLocal
        {
            get
            {
                if (!this.areConfigurationsDifferent.HasValue)
                {
                    // A virtual target or source counts as different at once, and the merge
                    // service is not consulted for it.
                    if (this.Target.IsVirtual || this.Source.IsVirtual)
                    {
                        this.areConfigurationsDifferent = true;
                    }
                    else
                    {
                        this.areConfigurationsDifferent = !this.mergeService.HasSameInformation(this.Source, this.Target);
                    }
                }

                return this.areConfigurationsDifferent.Value;
            }
        }

        public override bool AreConfigurationsDifferent
        {
            get
            {
                // Children are asked first, and Any stops at the first child that differs, so the
                // local comparison only runs when no child differs.
                return this.Children.Any(x => x.AreConfigurationsDifferent) || this.AreConfigurationsDifferentLocal;
            }
        }

        public override IEnumerable<IDifferenceInformation> GetDifferenceInformation(System.Predicate<DifferenceInformationType> filter)
        {
            // Detailed differences need real nodes on both sides; with a virtual side only the
            // base class's information is returned. As an iterator, none of this runs until the
            // caller enumerates.
            if (!this.Source.IsVirtual && !this.Target.IsVirtual)
            {
                foreach (var config in this.mergeService.GetDetailedDifferencesInformation(filter, this.Source, this.Target))
                {
                    yield return config;
                }
            }

            foreach (var child in base.GetDifferenceInformation(filter))
            {
                yield return child;
            }
        }

        public override IEnumerable<IDtmMergeActionTask> GetMergeActionTask()
        {
            var taskAction = this.GetMergeAction();
            switch (taskAction)
            {
                case MergeAction.Change:
                    // Reads through AreConfigurationsDifferentLocal, which computes and caches the
                    // value on first use.
                    if (this.AreConfigurationsDifferentLocal)
                    {
                        // only merge if configurations are different
                        yield return new EtherCatDeviceMergeTask(this.SignalMerger, this.mergeService, taskAction, this.Target, this.Source);
                    }

                    // Child tasks are yielded after this node's own task, and they are yielded
                    // whether or not the gateway's own configuration differs.
                    foreach (var childActionTask in this.ChildrenActionTasks)
                    {
                        yield return childActionTask;
                    }

                    break;
                case MergeAction.SetMissing:
                    // A virtual parent leaves no real node to merge into, so the target proxy is
                    // handed to a VirtualNodeAddTask; otherwise an EtherCatDeviceMergeTask runs
                    // with the SetMissing action.
                    if (this.Target.Parent.IsVirtual)
                    {
                        yield return new VirtualNodeAddTask(this.SignalMerger, this.Target as VirtualDtmTreeNodeProxy);
                    }
                    else
                    {
                        yield return new EtherCatDeviceMergeTask(this.SignalMerger, this.mergeService, taskAction, this.Target, this.Source);
                    }

                    break;
                case MergeAction.Ignore:
                    // Ignore still yields a task, carrying the Ignore action into
                    // EtherCatDeviceMergeTask.
                    yield return new EtherCatDeviceMergeTask(this.SignalMerger, this.mergeService, taskAction, this.Target, this.Source);
                    break;
                case MergeAction.None:
                    break;
                default:
                    // Because the method is an iterator, the exception is thrown when enumeration
                    // reaches this case, not when the method is called.
                    throw new System.NotSupportedException();
            }

            yield break;
        }

        public override void InitializeChildrenList()
        {
            // Without either side there is nothing to pair, so the node keeps no children.
            if (this.Target == null && this.Source == null)
            {
                return;
            }

            // The gateway-configuration and slaves-table nodes come before any device node and
            // exist only when both sides are real; each builds its own children before it is
            // added.
            if (this.Target != null && this.Source != null && !this.Target.IsVirtual && !this.Source.IsVirtual)
            {
                var configNode = new ProfibusGatewayConfigGatewayMergeNode(this, this.Target, this.Source);
                configNode.InitializeChildrenList();
                this.Children.Add(configNode);

                var configMsTable = new ProfibusGatewayConfigSlavesMergeNode(this, this.Target, this.Source);
                configMsTable.InitializeChildrenList();
                this.Children.Add(configMsTable);
            }

            var targetNodes = this.Target?.Nodes;
            var sourceNodes = this.Source?.Nodes;

            // When only one side has a node list, that list is used as is. With both lists, Union
            // keeps one entry per device as judged by IdentificationDisplayNameComparer, with
            // target entries first.
            IEnumerable<IDtmTreeNodeProxy> unionNodes;
            if (targetNodes == null)
            {
                unionNodes = sourceNodes;
            }
            else if (sourceNodes == null)
            {
                unionNodes = targetNodes;
            }
            else
            {
                unionNodes = targetNodes.Union(
                    sourceNodes,
                    DtmTreeNodeProxy.IdentificationDisplayNameComparer);
            }

            if (unionNodes != null)
            {
                foreach (var child in unionNodes)
                {
                    // Each union entry is looked up again on both sides. SingleOrDefault gives
                    // null when a side lacks the entry and throws if a side holds more than one
                    // equal node.
                    var targetDev = targetNodes?.SingleOrDefault(d => d.Equals(child));
                    var sourceDev = sourceNodes?.SingleOrDefault(d => d.Equals(child));
                    IDtmTreeNodeProxy concreteTargetNode = null;
                    if (targetDev != null)
                    {
                        concreteTargetNode = new ProfibusDeviceTreeNode(targetDev);
                    }

                    IDtmTreeNodeProxy concreteSourceNode = null;
                    if (sourceDev != null)
                    {
                        concreteSourceNode = new ProfibusDeviceTreeNode(sourceDev);
                    }

                    // The missing side is filled with a virtual proxy under this node's own target
                    // or source, linked to the real counterpart. Example: target devices A and B
                    // and source devices B and C, where both Bs match, give three children. A gets
                    // a virtual source, B is real on both sides, and C gets a virtual target.
                    if (concreteTargetNode == null)
                    {
                        concreteTargetNode = new VirtualDtmTreeNodeProxy(this.Target, concreteSourceNode);
                    }

                    if (concreteSourceNode == null)
                    {
                        concreteSourceNode = new VirtualDtmTreeNodeProxy(this.Source, concreteTargetNode);
                    }

                    // Each device node initializes its own children before it is added to this
                    // node.
                    var devNode = new ProfibusDeviceMergeNode(this, concreteTargetNode, concreteSourceNode);
                    devNode.InitializeChildrenList();
                    this.Children.Add(devNode);
                }
            }
        }
    }
}
