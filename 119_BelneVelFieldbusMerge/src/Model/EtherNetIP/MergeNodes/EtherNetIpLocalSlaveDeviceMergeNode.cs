/*
 * Compares one local slave of an EtherNet/IP communication device between source and target. Each
 * side holds a local slave info object, which is null when the slave exists on only one side.
 * Equality combines the slave's parameter values, read through a parameter value provider, with
 * the signals whose display names contain "Slave" plus the device index. The merge action follows
 * from which side is missing and from the cached comparison, and at most one local slave merge
 * task is produced.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeNodes;
using BelneVel.FieldbusMerge.Model.EtherNetIP.MergeTasks;
using BelneVel.FieldbusMerge.Properties;
using BelneVel.FieldbusMerge.Utils;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Model.EtherNetIP.MergeNodes
{
    internal class EtherNetIpLocalSlaveDeviceMergeNode : BaseConfigurationFieldbusMergeNode
    {
        /// <summary>
        /// Either info may be null: a null source leads to Delete and a null target to
        /// ExistsOnlyInSource in GetMergeAction.
        /// </summary>
        private readonly IEtherNetIpLocalSlaveDeviceInfo sourceLocalSlaveInfo;
        private readonly IEtherNetIpLocalSlaveDeviceInfo targetLocalSlaveInfo;
        private bool? areConfigurationsDifferent;
        /// <summary>
        /// Created lazily on first read unless a provider is assigned through the setter; the group
        /// node assigns its own, so sibling slave nodes share one instance.
        /// </summary>
        private IEtherNetIpLocalSlaveParameterValueProvider localSlaveParameterProvider;

        public EtherNetIpLocalSlaveDeviceMergeNode(BaseFieldbusMergeNode parent, IDtmTreeNodeProxy targetDtm,
            IDtmTreeNodeProxy sourceDtm, IEtherNetIpLocalSlaveDeviceInfo targetLocalSlaveInfo,
            IEtherNetIpLocalSlaveDeviceInfo sourceLocalSlaveInfo)
            : base(parent, targetDtm, sourceDtm)
        {
            this.targetLocalSlaveInfo = targetLocalSlaveInfo;
            this.sourceLocalSlaveInfo = sourceLocalSlaveInfo;
        }
        public override bool AreConfigurationsDifferent => AreConfigurationsDifferentLocal;

        public override bool AreConfigurationsDifferentLocal
        {
            get
            {
                if (!this.areConfigurationsDifferent.HasValue)
                {
                    // Computed once and then reused; GetMergeAction reads this only after it has
                    // ruled out a null source and a null target.
                    this.areConfigurationsDifferent = !HasSameInfomation();
                }
                return this.areConfigurationsDifferent.Value;
            }
        }

        public override Icon Icon => null;

        public IEtherNetIpLocalSlaveParameterValueProvider LocalSlaveParameterValueProvider
        {
            get
            {
                if (this.localSlaveParameterProvider == null)
                {
                    this.localSlaveParameterProvider = new EtherNetIpParameterValueProvider();
                }
                return (this.localSlaveParameterProvider);
            }
            set => this.localSlaveParameterProvider = value;
        }

        public override string Name
        {
            get
            {
                // The target's index is used when present, and the source's only for slaves that
                // exist in the source alone. Index 6 gets a label from its own resource without a
                // number, while every other index is formatted into the general label.
                uint index = this.targetLocalSlaveInfo != null ? this.targetLocalSlaveInfo.DeviceIndex
                             : this.sourceLocalSlaveInfo.DeviceIndex;
                if (index == 6)
                {
                    return string.Format(Resources.MergeNodeEtherNetIpLocalSafetySlave);
                }
                else
                {
                    return string.Format(Resources.MergeNodeEtherNetIpLocalSlave, index);
                }
            }
        }

        public override IEnumerable<IDifferenceInformation> GetDifferenceInformation(
            System.Predicate<DifferenceInformationType> filter)
        {
            // If both sides are missing, there are no entries. If one side is missing, a single
            // missing entry named after this node is returned and the method stops, so
            // configuration and signals are compared only when both sides exist.
            if ((this.targetLocalSlaveInfo == null) && (this.sourceLocalSlaveInfo == null))
            {
                yield break;
            }

            if ((this.targetLocalSlaveInfo != null) && (this.sourceLocalSlaveInfo == null))
            {
                yield return new DifferenceInformation(Name, DifferenceInformationType.SourceMissing);
                yield break;
            }
            if ((this.targetLocalSlaveInfo == null) && (this.sourceLocalSlaveInfo != null))
            {
                yield return new DifferenceInformation(Name, DifferenceInformationType.TargetMissing);
                yield break;
            }

            if (!EtherNetIpLocalSlaveDeviceInfo.HasSameInformation(this.targetLocalSlaveInfo,
                                this.sourceLocalSlaveInfo, this.LocalSlaveParameterValueProvider))
            {
                // Configuration differences are wrapped into one Modified entry, and only when the
                // filter lets at least one of them through.
                var configurationDiffs = EtherNetIpLocalSlaveDeviceInfo.GetDifferenceInformation(filter,
                    this.targetLocalSlaveInfo, this.sourceLocalSlaveInfo, this.LocalSlaveParameterValueProvider).ToList();
                if (configurationDiffs.Any())
                {
                    yield return new DifferenceInformation(Resources.DiffResultConfiguration,
                        configurationDiffs, DifferenceInformationType.Modified);
                }
            }

            // Signals are matched by display-name substring; for example, device index 2 selects
            // signals whose names contain "Slave2". When SignalMerger is null, signal differences
            // are skipped entirely.
            string targetSlaveName = $"Slave{this.targetLocalSlaveInfo?.DeviceIndex}";
            string sourceSlaveName = $"Slave{this.sourceLocalSlaveInfo?.DeviceIndex}";
            if ((this.SignalMerger != null) &&
                !this.SignalMerger.HasSameSignal(this.Source, this.Target,
                    x => x.DisplayName.Contains(sourceSlaveName),
                    x => x.DisplayName.Contains(targetSlaveName)))
            {
                var signalDiffs = this.SignalMerger.GetSignalDifferences(filter,
                    this.Source, this.Target,
                    x => x.DisplayName.Contains(sourceSlaveName),
                    x => x.DisplayName.Contains(targetSlaveName)).ToList();
                if (signalDiffs.Any())
                {
                    yield return new DifferenceInformation(Resources.DiffResultSignals,
                        signalDiffs, DifferenceInformationType.Modified);
                }
            }
        }

        /// <summary>
        /// Checks run in order: missing source first (Delete, even if the target is also missing),
        /// then missing target, then the cached comparison. For example, present and identical
        /// sides give None.
        /// </summary>
        public override MergeAction GetMergeAction()
        {
            if (this.sourceLocalSlaveInfo == null)
            {
                return MergeAction.Delete;
            }
            if (this.targetLocalSlaveInfo == null)
            {
                return MergeAction.ExistsOnlyInSource;
            }
            if (!AreConfigurationsDifferent)
            {
                return MergeAction.None;
            }
            return MergeAction.Change;
        }

        public override IEnumerable<IDtmMergeActionTask> GetMergeActionTask()
        {
            var mergeActionAction = GetMergeAction();
            // Every action except None, including Delete and ExistsOnlyInSource, goes to the same
            // local slave task, which carries both infos.
            if (mergeActionAction != MergeAction.None)
            {
                yield return new EtherNetIpLocalSlaveDeviceMergeTask(SignalMerger, mergeActionAction,
                    Target, Source, this.targetLocalSlaveInfo, this.sourceLocalSlaveInfo);
            }
        }

        /// <summary>
        /// Returns false as soon as the parameter comparison fails, so signals are compared only
        /// when parameters match. A null SignalMerger makes the result depend on parameters alone.
        /// </summary>
        private bool HasSameInfomation()
        {
            if (!EtherNetIpLocalSlaveDeviceInfo.HasSameInformation(this.targetLocalSlaveInfo,
                this.sourceLocalSlaveInfo, this.LocalSlaveParameterValueProvider))
            {
                return false;
            }

            string targetSlaveName = $"Slave{this.targetLocalSlaveInfo.DeviceIndex}";
            string sourceSlaveName = $"Slave{this.sourceLocalSlaveInfo.DeviceIndex}";
            if ((this.SignalMerger != null) &&
                !this.SignalMerger.HasSameSignal(this.Source, this.Target,
                    x => x.DisplayName.Contains(targetSlaveName),
                    x => x.DisplayName.Contains(sourceSlaveName)))
            {
                return false;
            }

            return true;
        }
    }
}
