/*
 * Merge node for one EtherNet/IP local slave, identified by its device index, that compares the
 * target and source sides when either side may be absent. It narrows connection signals to the
 * slave's display path and decides whether the slave's connections are added, deleted or adjusted.
 * It yields at most one connections task, which passes the transfer to a connections merge service
 * created for this node. The group node builds one instance per active slave index and passes null
 * for the side that lacks that slave.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.ModelConnections.Common.MergeNode;
using BelneVel.FieldbusMerge.ModelConnections.Common.MergeService;
using BelneVel.FieldbusMerge.ModelConnections.Common.MergeTasks;
using BelneVel.FieldbusMerge.Model.EtherNetIP;
using BelneVel.FieldbusMerge.Model.EtherNetIP.MergeTasks;
using BelneVel.FieldbusMerge.Model.EtherNetIP.TreeNodes;
using BelneVel.FieldbusMerge.Properties;
using BelneVel.Merge;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.FieldbusMerge.ModelConnections.EtherNetIP.MergeNode
{
    internal class EtherNetIpLocalSlaveDeviceConnectionMergeNode<T> : BaseFieldbusMergeServicedConnectionsNode<T>
        where T : ISignal
    {
        /// <summary>
        /// Null when the source project has no active slave with this index; the target field
        /// follows the same rule.
        /// </summary>
        private readonly IEtherNetIpLocalSlaveDeviceInfo sourceLocalSlaveInfo;
        private readonly IEtherNetIpLocalSlaveDeviceInfo targetLocalSlaveInfo;

        public EtherNetIpLocalSlaveDeviceConnectionMergeNode(IFieldbusMergeConnectionsNode parent, IDtmTreeNodeProxy targetDtm, IDtmTreeNodeProxy sourceDtm,
            IEtherNetIpLocalSlaveDeviceInfo targetLocalSlaveInfo, IEtherNetIpLocalSlaveDeviceInfo sourceLocalSlaveInfo)
            : base(parent, targetDtm, sourceDtm)
        {
            this.targetLocalSlaveInfo = targetLocalSlaveInfo;
            this.sourceLocalSlaveInfo = sourceLocalSlaveInfo;
            // The service is built per node, with this node as its owner, and the task returned by
            // GetMergeActionTask reuses it.
            mergeService = new FieldBusMergeConnectionsService<T>(parent.EGetPartner, this, SignalResourcesMerger);
        }

        public override Icon Icon { get { return null; } }

        public override string Name
        {
            get
            {
                // Target info takes precedence; source info is used only when the slave is missing
                // on the target side, for example a slave that exists only in the source.
                uint deviceIndex = targetLocalSlaveInfo != null ? targetLocalSlaveInfo.DeviceIndex : sourceLocalSlaveInfo.DeviceIndex;
                // Index 6 uses its own resource text with no index argument, and every other index
                // is formatted into the generic local slave text.
                if (deviceIndex == 6u)
                {
                    return string.Format(Resources.MergeNodeEtherNetIpLocalSafetySlave);
                }
                return string.Format(Resources.MergeNodeEtherNetIpLocalSlave, deviceIndex);
            }
        }

        public override bool FilterConnectionSignal(T signal, bool sourceConnections)
        {
            // A side without this slave matches no signal, so its connection list stays empty.
            if (sourceConnections && sourceLocalSlaveInfo == null || !sourceConnections && targetLocalSlaveInfo == null)
            {
                return false;
            }

            // Displaypath: EtherNet/IP/00<deviceIndex>/In
            string searchString = string.Format("EtherNet/IP/00{0}", sourceConnections ? sourceLocalSlaveInfo.DeviceIndex : targetLocalSlaveInfo.DeviceIndex);
            // For DeviceIndex 3 the search text is "EtherNet/IP/003", and it may appear anywhere
            // in the signal's display path.
            return signal.DisplayPath.Contains(searchString);
        }

        public override MergeAction GetMergeAction()
        {
            IDtmTreeNodeConnectionProxy<T> sourceConnectionProxy = Source as IDtmTreeNodeConnectionProxy<T>;
            if (!AreConfigurationsDifferent)
            {
                return MergeAction.None;
            }

            // Once a difference exists, the checks run in this order: a source without connections
            // means Delete, and then a target without connections means Add. If both are empty,
            // Delete wins because the source is checked first.
            if (sourceConnectionProxy != null && !sourceConnectionProxy.Connections.Any())
            {
                return MergeAction.Delete;
            }

            IDtmTreeNodeConnectionProxy<T> targetConnectionProxy = Target as IDtmTreeNodeConnectionProxy<T>;
            if (targetConnectionProxy != null && !targetConnectionProxy.Connections.Any())
            {
                return MergeAction.Add;
            }

            return base.GetMergeAction();
        }

        public override IEnumerable<IDtmMergeActionTask> GetMergeActionTask()
        {
            MergeAction mergeAction = GetMergeAction();
            if (mergeAction != MergeAction.None)
            {
                // Only one task is produced, and the node's merge service performs the transfer
                // when that task's action runs.
                yield return new FieldBusMergeConnectionsTask(SignalMerger, mergeAction, Target, Source, mergeService);
            }
        }

        protected override IDtmTreeNodeConnectionProxy<T> MakeChild(IProjectConnectionsInformation<T> connectionInformationProvider, IDtmTreeNodeProxy child)
        {
            // Children are wrapped as EtherNet/IP proxies so that their local slave lists stay
            // reachable further down the tree.
            return new EtherNetIpConnectionsTreeNodeProxy<T>(connectionInformationProvider, child as IEtherNetIpCommunicationTreeNode);
        }
    }
}
