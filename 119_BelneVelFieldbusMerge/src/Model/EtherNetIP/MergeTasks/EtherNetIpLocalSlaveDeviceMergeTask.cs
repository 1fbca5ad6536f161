/*
 * Merges one local slave of an EtherNet/IP communication node by passing the target and source
 * slave snapshots to the target node and then moving that slave's signals. Either snapshot may be
 * null, and its device index is then taken from the other one. ExecuteMerge returns a deferred
 * action, so all work happens when the caller invokes it. The action does nothing when Target is
 * not a communication tree node.
 */
using System;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common.MergeTasks;
using BelneVel.Merge;
using BelneVel.FieldbusMerge.Model.Common;

using BelneVel.FieldbusMerge.Model.EtherNetIP.TreeNodes;

namespace BelneVel.FieldbusMerge.Model.EtherNetIP.MergeTasks
{
    /// <summary>
    /// This task implements merger for LocalSlaveDevice.
    /// </summary>
    public class EtherNetIpLocalSlaveDeviceMergeTask : DtmMergeActionTask
    {
        /// <summary>
        /// Snapshots as passed in; either may be null. If both are null, the device index lookup in
        /// the merge action throws a NullReferenceException.
        /// </summary>
        private readonly IEtherNetIpLocalSlaveDeviceInfo sourceLocalSlaveDeviceInfo;
        private readonly IEtherNetIpLocalSlaveDeviceInfo targetLocalSlaveDeviceInfo;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="signalMerger">Signal Merger.</param>
        /// <param name="mergeAction">Merge action.</param>
        /// <param name="target">Target dtm node proxy.</param>
        /// <param name="sourceDtm">Source dtm node proxy.</param>
        /// <param name="targetLocalSlaveDeviceInfo">Target local slave deivce infor.</param>
        /// <param name="sourceLocalSlaveDeviceInfo">Source local slave device info.</param>
        public EtherNetIpLocalSlaveDeviceMergeTask(IFieldBusSignalMerger signalMerger, MergeAction mergeAction, IDtmTreeNodeProxy target, IDtmTreeNodeProxy sourceDtm, IEtherNetIpLocalSlaveDeviceInfo targetLocalSlaveDeviceInfo, IEtherNetIpLocalSlaveDeviceInfo sourceLocalSlaveDeviceInfo)
          : base(signalMerger, mergeAction, target, sourceDtm)
        {
            this.targetLocalSlaveDeviceInfo = targetLocalSlaveDeviceInfo;
            this.sourceLocalSlaveDeviceInfo = sourceLocalSlaveDeviceInfo;
        }

        /// <inheritdoc />
        public override bool CanExecuteMerge()
        {
            return true;
        }

        /// <inheritdoc />
        public override Action ExecuteMerge()
        {
            return () =>
            {
                if (!(this.Target is IEtherNetIpCommunicationTreeNode targetCommunication))
                {
                    return;
                }

                // Slave parameters are written according to this task's merge action before any
                // signals are transferred.
                targetCommunication.SetLocalSlave(this.MergeAction, targetLocalSlaveDeviceInfo, sourceLocalSlaveDeviceInfo);

                // Each index falls back to the other snapshot's index. For example, an add with
                // source index 3 and no target info uses 3 for both name prefixes.
                var sourceDeviceIndex = sourceLocalSlaveDeviceInfo?.DeviceIndex ?? targetLocalSlaveDeviceInfo.DeviceIndex;
                var targetDeviceIndex = targetLocalSlaveDeviceInfo?.DeviceIndex ?? sourceLocalSlaveDeviceInfo.DeviceIndex;
                // Signals are transferred only when a signal merger exists and it reports
                // differing signals under these name filters.
                if (this.SignalMerger != null && !this.SignalMerger.HasSameSignal(this.Source, this.Target, sx => sx.DisplayName.StartsWith($"Slave{sourceDeviceIndex}"), tx => !tx.DisplayName.StartsWith($"Slave{targetDeviceIndex}")))
                {
                    // The transfer uses the exact slave prefix check, so for example Slave1 does
                    // not also pick up Slave10 signals.
                    this.SignalMerger.TransferSignal(this.Source, this.Target, sx => StartsWithSlavePrefix(sx.DisplayName, $"Slave{sourceDeviceIndex}"), tx => StartsWithSlavePrefix(tx.DisplayName, $"Slave{targetDeviceIndex}"));
                }

                if (targetLocalSlaveDeviceInfo != null)
                {
                    // The update is logged only when a target slave snapshot existed.
                    this.Logger.AddInfo("UpdateLocalSlaveData", targetDeviceIndex, targetCommunication.DisplayName);
                }
            };
        }

        /// <summary>
        /// True when displayName begins with prefix and the next character, if any, is not a digit.
        /// With prefix Slave1, "Slave1" and "Slave1_Input" match, but "Slave12" does not.
        /// </summary>
        private static bool StartsWithSlavePrefix(string displayName, string prefix)
        {
            return displayName.StartsWith(prefix)
                && (displayName.Length == prefix.Length || !char.IsDigit(displayName[prefix.Length]));
        }
    }
}
