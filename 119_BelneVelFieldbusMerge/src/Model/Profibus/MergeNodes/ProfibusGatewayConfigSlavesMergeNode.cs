/*
 * Compares and merges the slave-level settings of one source and target pair of DTM tree nodes,
 * using a config merge service built around a configuration transfer. The local comparison is
 * cached on first read and, unlike the gateway settings node, never looks at signals. Merge
 * actions become lazily yielded tasks that share the node's signal merger. Difference reporting
 * falls back to presence-only entries when either side is virtual.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeTasks;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeTasks;
using BelneVel.FieldbusMerge.Model.Profibus.MergeServices;
using BelneVel.FieldbusMerge.Utils;
using BelneVel.FieldbusMerge.Properties;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.Profibus.MergeNodes
{
    internal class ProfibusGatewayConfigSlavesMergeNode : BaseConfigurationFieldbusMergeNode
    {
        /// <summary>
        /// Null until AreConfigurationsDifferentLocal is first read; never reset, so the first
        /// answer stands for the node's lifetime.
        /// </summary>
        private bool? areConfigurationsDifferent;
        private readonly IConfigMergeService mergeService;

        public ProfibusGatewayConfigSlavesMergeNode(IFieldbusMergeNode parent, IDtmTreeNodeProxy target, IDtmTreeNodeProxy source) : base(parent, target, source)
        {
            this.mergeService = new BelneVel.FieldbusMerge.Model.Profibus.MergeServices.EtherCatFdtProfibusSlavesConfigMergeService(new BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Pipelines.EtherCatConfigTransfer());
        }

        public override bool AreConfigurationsDifferentLocal
        {
            get
            {
                if (!this.areConfigurationsDifferent.HasValue)
                {
                    // A virtual side means the node exists on only one side, which always counts
                    // as different.
                    if (this.Target.IsVirtual || this.Source.IsVirtual)
                    {
                        this.areConfigurationsDifferent = true;
                    }
                    else
                    {
                        // Only the merge service decides here; signals are not compared even when
                        // a signal merger is set.
                        this.areConfigurationsDifferent = !this.mergeService.HasSameInformation(this.Source, this.Target);
                    }
                }

                return this.areConfigurationsDifferent.Value;
            }
        }

        public override string Name { get { return Resources.SlavesSettings; } }

        /// <summary>
        /// The child check runs first, so the cached local comparison is skipped when any child
        /// already differs.
        /// </summary>
        public override bool AreConfigurationsDifferent { get { return this.Children.Any(x => x.AreConfigurationsDifferent) || this.AreConfigurationsDifferentLocal; } }

        public override void InitializeChildrenList()
        {
            // Slaves are not children of the FDT - Gateway
        }

        /// <summary>
        /// Iterator method: GetMergeAction runs only on enumeration, and an unsupported action
        /// throws NotSupportedException then, not at the call.
        /// </summary>
        public override IEnumerable<IDtmMergeActionTask> GetMergeActionTask()
        {
            MergeAction action = this.GetMergeAction();
            switch (action)
            {
                case MergeAction.Replace:
                    // The device task is added only for a local difference, while the children's
                    // tasks are forwarded in every Replace.
                    if (this.AreConfigurationsDifferentLocal)
                    {
                        yield return new EtherCatDeviceMergeTask(this.SignalMerger, this.mergeService, action, this.Target, this.Source);
                    }

                    foreach (IDtmMergeActionTask childrenActionTask in this.ChildrenActionTasks)
                    {
                        yield return childrenActionTask;
                    }

                    break;
                case MergeAction.Add:
                    // Under a virtual parent the target is passed as a VirtualDtmTreeNodeProxy for
                    // a virtual add; otherwise a device task does the add.
                    if (this.Target.Parent.IsVirtual)
                    {
                        yield return new VirtualNodeAddTask(this.SignalMerger, this.Target as VirtualDtmTreeNodeProxy);
                    }
                    else
                    {
                        yield return new EtherCatDeviceMergeTask(this.SignalMerger, this.mergeService, action, this.Target, this.Source);
                    }

                    break;
                case MergeAction.Delete:
                    yield return new EtherCatDeviceMergeTask(this.SignalMerger, this.mergeService, action, this.Target, this.Source);

                    break;
                default:
                    throw new NotSupportedException();
                case MergeAction.None:
                    break;
            }
        }

        public override IEnumerable<IDifferenceInformation> GetDifferenceInformation(Predicate<DifferenceInformationType> filter)
        {

            // With both sides virtual, this branch wins and only ExistsInTarget is reported.
            if (this.Source.IsVirtual)
            {
                yield return new DifferenceInformation(this.Target.DisplayName, DifferenceInformationType.ExistsInTarget);
            }
            else if (this.Target.IsVirtual)
            {
                yield return new DifferenceInformation(this.Source.DisplayName, DifferenceInformationType.ExistsInSource);
            }
            else
            {
                foreach (IDifferenceInformation differenceInformation in this.mergeService.GetDetailedDifferencesInformation(filter, this.Source, this.Target))
                {
                    yield return differenceInformation;
                }

                // Base entries follow the service's detailed differences; no signal group is added
                // afterwards.
                foreach (IDifferenceInformation differenceInformation in base.GetDifferenceInformation(filter))
                {
                    yield return differenceInformation;
                }
            }

        }
    }
}
