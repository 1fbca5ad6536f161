/*
 * Represents the communication-device configuration of an EtherNet/IP device as one leaf in the
 * merge tree. A configuration merge service, built around the signal merger, decides whether
 * source and target differ and supplies the detailed differences. When a change is merged, that
 * service is handed to the task that applies it. The comparison runs once and is cached, and the
 * merge action chosen by the base class then selects which task is produced.
 */
using System.Collections.Generic;
using System.Drawing;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeNodes;
using BelneVel.FieldbusMerge.Model.Common.MergeTasks;
using BelneVel.FieldbusMerge.Model.EtherNetIP.MergeServices;
using BelneVel.FieldbusMerge.Model.EtherNetIP.MergeTasks;
using BelneVel.FieldbusMerge.Properties;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.EtherNetIP.MergeNodes
{
    internal class EtherNetIpConfigMergeNode : BaseConfigurationFieldbusMergeNode
    {
        private readonly IConfigMergeService mergeService;
        /// <summary>
        /// Null until AreConfigurationsDifferentLocal is first read; the cached result is never
        /// reset, so later edits to Source or Target are not reflected.
        /// </summary>
        private bool? areConfigurationsDifferent;

        public EtherNetIpConfigMergeNode(BaseFieldbusMergeNode parent, IDtmTreeNodeProxy targetDtm,
            IDtmTreeNodeProxy sourceDtm) : base(parent, targetDtm, sourceDtm)
        {
            this.mergeService = new MergeEtherNetIpCommunicationDeviceConfigurationService(this.SignalMerger);
        }

        public override bool AreConfigurationsDifferent => AreConfigurationsDifferentLocal;
        public override bool AreConfigurationsDifferentLocal
        {
            get
            {
                if (!this.areConfigurationsDifferent.HasValue)
                {
                    this.areConfigurationsDifferent = !this.mergeService.HasSameInformation(Source, Target);
                }
                return this.areConfigurationsDifferent.Value;
            }
        }

        public override Icon Icon => Resources.LANDALIA;

        public override string Name => Resources.MergeNodeEtherNetIpConfig;

        /// <summary>
        /// Iterator method: GetMergeAction runs when the sequence is enumerated, not when this
        /// method is called, and it runs again on each enumeration.
        /// </summary>
        public override IEnumerable<IDtmMergeActionTask> GetMergeActionTask()
        {
            var mergeActionAction = GetMergeAction();
            switch (mergeActionAction)
            {
                case MergeAction.Change:
                    yield return new EtherNetIpMergeServiceTask(SignalMerger, mergeActionAction, Target, Source,
                        this.mergeService);
                    break;

                // The device is missing in the target, so it is added using the Base children-tag
                // selection.
                case MergeAction.ExistsOnlyInSource:
                    yield return new DeviceAddTask(SignalMerger, Target, Source, ChildrenTagCollectionSelection.Base);
                    break;
                case MergeAction.None:
                    break;
                // Any remaining action, such as Delete, goes to the generic EtherNetIP device
                // task, which does not receive the merge service.
                default:
                    yield return new EtherNetIpDeviceMergeTask(SignalMerger, mergeActionAction, Target, Source);
                    break;
            }
        }

        public override IEnumerable<IDifferenceInformation> GetDifferenceInformation(
            System.Predicate<DifferenceInformationType> filter)
        {
            return this.mergeService.GetDetailedDifferencesInformation(filter, Source, Target);
        }
    }
}
