/*
 * Represents one EtherNet/IP device DTM under an adapter in the merge tree, comparing source and
 * target through the device configuration merge service. As with the communication configuration
 * node, the difference check is computed once and cached. The merge action then picks the tasks to
 * emit. Adding a device that exists only in the source can produce two tasks when the target
 * parent is itself virtual.
 */
using System.Collections.Generic;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeNodes;
using BelneVel.FieldbusMerge.Model.Common.MergeTasks;
using BelneVel.FieldbusMerge.Model.EtherNetIP.MergeServices;
using BelneVel.FieldbusMerge.Model.EtherNetIP.MergeTasks;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.EtherNetIP.MergeNodes
{
    internal class EtherNetIpDtmMergeNode : BaseConfigurationFieldbusMergeNode
    {
        private readonly IConfigMergeService mergeService;
        /// <summary>
        /// Caches the first comparison result; null means the sides have not been compared yet, and
        /// the value is never cleared afterwards.
        /// </summary>
        private bool? areConfigurationsDifferent;

        internal EtherNetIpDtmMergeNode(BaseFieldbusMergeNode parent, IDtmTreeNodeProxy targetDtm,
            IDtmTreeNodeProxy sourceDtm) : base(parent, targetDtm, sourceDtm)
        {
            this.mergeService = new MergeEtherNetIpDeviceConfigurationService(this.SignalMerger);
        }

        /// <summary>
        /// No children contribute to the result here, so the overall and local difference answers
        /// are identical.
        /// </summary>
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

        public override IEnumerable<IDtmMergeActionTask> GetMergeActionTask()
        {
            var mergeActionAction = GetMergeAction();
            switch (mergeActionAction)
            {
                case MergeAction.Change:
                    yield return new EtherNetIpMergeServiceTask(SignalMerger, GetMergeAction(), Target,
                        Source, this.mergeService);
                    break;

                case MergeAction.ExistsOnlyInSource:
                    // When the target parent is a virtual node, a Base add task is yielded before
                    // the Selection add task; otherwise only the Selection add is produced, so
                    // this case yields one or two tasks.
                    if (Target.Parent.IsVirtual)
                    {
                        yield return new DeviceAddTask(SignalMerger, Target, Source,
                            ChildrenTagCollectionSelection.Base);
                    }
                    yield return new DeviceAddTask(SignalMerger, Target, Source,
                        ChildrenTagCollectionSelection.Selection);
                    break;
                case MergeAction.None:
                    break;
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
