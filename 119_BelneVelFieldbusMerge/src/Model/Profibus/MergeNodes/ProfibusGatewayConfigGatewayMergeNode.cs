/*
 * Compares and merges the gateway-level settings of one source and target pair of DTM tree nodes.
 * A config merge service built in the constructor compares the configurations, lists their
 * detailed differences and performs the transfer. An optional signal merger adds a signal
 * comparison on top of that. The local verdict is cached on first read. The chosen merge action is
 * turned into lazily yielded tasks, and difference reporting gives presence-only entries when
 * either side is virtual.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeTasks;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Pipelines;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeTasks;
using BelneVel.FieldbusMerge.Model.Profibus.MergeServices;
using BelneVel.FieldbusMerge.Utils;
using EtherCatPipelines = BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Pipelines;
using BelneVel.FieldbusMerge.Properties;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.Profibus.MergeNodes
{
    internal class ProfibusGatewayConfigGatewayMergeNode : BaseConfigurationFieldbusMergeNode
    {
        /// <summary>
        /// Null until AreConfigurationsDifferentLocal is first read and never reset afterwards, so
        /// later edits to either node do not change the answer.
        /// </summary>
        private bool? areConfigurationsDifferent;
        private readonly IConfigMergeService mergeService;

        public ProfibusGatewayConfigGatewayMergeNode(IFieldbusMergeNode parent, IDtmTreeNodeProxy target, IDtmTreeNodeProxy source) : base(parent, target, source)
        {
            // The service gets both a configuration transfer and a device id transfer; the slaves
            // settings node gets the configuration transfer only.
            this.mergeService = new BelneVel.FieldbusMerge.Model.Profibus.MergeServices.EtherCatFdtProfibusGatewayConfigMergeService(new BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Pipelines.EtherCatConfigTransfer(), new DeviceIdTransfer());
        }

        public override bool AreConfigurationsDifferentLocal
        {
            get
            {
                if (!this.areConfigurationsDifferent.HasValue)
                {
                    // A virtual node stands for a side that does not exist, so the pair counts as
                    // different without asking the service.
                    if (this.Target.IsVirtual || this.Source.IsVirtual)
                    {
                        this.areConfigurationsDifferent = true;
                    }
                    else
                    {
                        this.areConfigurationsDifferent = !this.mergeService.HasSameInformation(this.Source, this.Target);

                        // Signals are compared only when the configurations already match and a
                        // signal merger is set; with no signal merger, equal configurations mean
                        // no local difference.
                        if (!this.areConfigurationsDifferent.Value && this.SignalMerger != null)
                        {
                            this.areConfigurationsDifferent = !this.SignalMerger.HasSameSignal(this.Source, this.Target);
                        }
                    }
                }

                return this.areConfigurationsDifferent.Value;
            }
        }

        /// <summary>
        /// Children are checked first, so the local comparison is not evaluated at all when a child
        /// already differs.
        /// </summary>
        public override bool AreConfigurationsDifferent { get { return this.Children.Any(x => x.AreConfigurationsDifferent) || this.AreConfigurationsDifferentLocal; } }

        public override string Name { get { return Resources.GatewaySettings; } }

        /// <summary>
        /// Iterator method: nothing runs, not even GetMergeAction, until the result is enumerated,
        /// and an unsupported action throws NotSupportedException at enumeration rather than at the
        /// call.
        /// </summary>
        public override IEnumerable<IDtmMergeActionTask> GetMergeActionTask()
        {
            MergeAction action = this.GetMergeAction();
            switch (action)
            {
                case MergeAction.Replace:
                    // A device task is emitted only when this node's own settings differ, but the
                    // children's tasks are always passed on.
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
                    // When the target's parent is virtual, the target is handed over as a
                    // VirtualDtmTreeNodeProxy; otherwise a regular device task performs the add.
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

        public override void InitializeChildrenList()
        {
            // Slaves are not children of the FDT - Gateway
        }

        public override IEnumerable<IDifferenceInformation> GetDifferenceInformation(Predicate<DifferenceInformationType> filter)
        {

            // Source is tested first, so when both sides are virtual the single entry reported is
            // ExistsInTarget.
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

                foreach (IDifferenceInformation differenceInformation in base.GetDifferenceInformation(filter))
                {
                    yield return differenceInformation;
                }

                if (this.SignalMerger != null)
                {
                    // Accept-all predicates are passed, so only filter narrows the signal
                    // differences; the list is materialised so it can be tested for emptiness and
                    // then wrapped.
                    List<IDifferenceInformation> signalDifferences = this.SignalMerger.GetSignalDifferences(filter, this.Source, this.Target, x => true, x => true).ToList();

                    if (signalDifferences.Any())
                    {
                        // All signal differences are grouped under one parent entry, which is left
                        // out when there are none.
                        yield return new DifferenceInformation(Resources.DiffResultSignals, signalDifferences);
                    }
                }
            }

        }
    }
}
