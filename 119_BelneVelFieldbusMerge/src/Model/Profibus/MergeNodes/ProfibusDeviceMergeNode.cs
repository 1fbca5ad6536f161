/*
 * Represents one Profibus device in the merge tree. It pairs a target and a source that the
 * gateway node creates as ProfibusDeviceTreeNode wrappers or virtual proxies. Its difference state
 * comes only from its own comparison through the Profibus merge service, never from children, and
 * is cached for real pairs. GetMergeActionTask maps the merge action to at most one device task.
 * GetDifferenceInformation reports detailed field differences plus an entry chosen by the merge
 * action.
 */
using System.Collections.Generic;
using System.Drawing;
using BelneVel.Dtms.Base.Description;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeTasks;
using BelneVel.FieldbusMerge.Model.Profibus.MergeServices;
using BelneVel.FieldbusMerge.Model.Profibus.MergeTasks;
using BelneVel.FieldbusMerge.Model.Profibus.TreeNodes;
using BelneVel.FieldbusMerge.Utils;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.Profibus.MergeNodes
{
    internal class ProfibusDeviceMergeNode : BaseConfigurationFieldbusMergeNode
    {
        /// <summary>
        /// Shared by the difference checks and by every ProfibusDeviceMergeTask this node yields.
        /// </summary>
        private readonly IConfigMergeService mergeService;

        private bool? areConfigurationsDifferent;

        public ProfibusDeviceMergeNode(IFieldbusMergeNode parent, IDtmTreeNodeProxy target, IDtmTreeNodeProxy source)
            : base(parent, target, source)
        {
            this.mergeService = new ProfibusFdtConfigMergeService(SignalMerger);
        }

        /// <summary>
        /// Unlike the gateway node, child nodes are not consulted, so a device counts as different
        /// only through its own configuration.
        /// </summary>
        public override bool AreConfigurationsDifferent
        {
            get
            {
                return this.AreConfigurationsDifferentLocal;
            }
        }

        public override bool AreConfigurationsDifferentLocal
        {
            get
            {
                // The virtual check runs before the cache is read. A pair with a virtual side is
                // therefore always reported as different and never reaches the merge service or
                // fills the cache.
                if (this.Source.IsVirtual || this.Target.IsVirtual)
                {
                    return true;
                }

                if (!this.areConfigurationsDifferent.HasValue)
                {
                    this.areConfigurationsDifferent = !this.mergeService.HasSameInformation(this.Source, this.Target);
                }

                return this.areConfigurationsDifferent.Value;
            }
        }

        public override Icon Icon
        {
            get
            {
                return DtmIconFactory.GetDeviceDtmIcon(BusProtocols.Profibus);
            }
        }

        public override IEnumerable<IDtmMergeActionTask> GetMergeActionTask()
        {
            var taskAction = this.GetMergeAction();
            switch (taskAction)
            {
                case MergeAction.Change:
                    // Change yields a task unconditionally, whereas the gateway node first checks
                    // AreConfigurationsDifferentLocal.
                    yield return new ProfibusDeviceMergeTask(this.SignalMerger, this.mergeService, taskAction, this.Target, this.Source);
                    break;
                case MergeAction.SetMissing:
                    // A virtual target parent leaves nothing real to merge into, so the target
                    // proxy goes to a VirtualNodeAddTask instead of a device task.
                    if (this.Target.Parent.IsVirtual)
                    {
                        yield return new VirtualNodeAddTask(this.SignalMerger, this.Target as VirtualDtmTreeNodeProxy);
                    }
                    else
                    {
                        yield return new ProfibusDeviceMergeTask(this.SignalMerger, this.mergeService, taskAction, this.Target, this.Source);
                    }

                    break;
                case MergeAction.Ignore:
                    yield return new ProfibusDeviceMergeTask(this.SignalMerger, this.mergeService, taskAction, this.Target, this.Source);
                    break;
                case MergeAction.None:
                    break;
                default:
                    throw new System.NotSupportedException();
            }

            yield break;
        }

        public override IEnumerable<IDifferenceInformation> GetDifferenceInformation(System.Predicate<DifferenceInformationType> filter)
        {
            if (!this.Source.IsVirtual && !this.Target.IsVirtual)
            {
                foreach (var config in this.mergeService.GetDetailedDifferencesInformation(filter, this.Source, this.Target))
                {
                    yield return config;
                }
            }

            // After the field-level details, an entry for the whole device follows, chosen by the
            // merge action.
            switch (this.GetMergeAction())
            {
                case MergeAction.Change:
                    foreach (var child in base.GetDifferenceInformation(filter))
                    {
                        yield return child;
                    }

                    break;
                case MergeAction.SetMissing:
                    // SetMissing is reported as FileMissing under the source's display name.
                    yield return new DifferenceInformation(this.Source.DisplayName, DifferenceInformationType.FileMissing);
                    break;
                case MergeAction.Ignore:
                    // Ignore is reported as FileGreater under the target's display name.
                    yield return new DifferenceInformation(this.Target.DisplayName, DifferenceInformationType.FileGreater);
                    break;
                case MergeAction.None:
                    break;
                default:
                    // Thrown only when enumeration reaches this case, since the method is an
                    // iterator.
                    throw new System.ArgumentOutOfRangeException();
            }

            yield break;
        }
    }
}
