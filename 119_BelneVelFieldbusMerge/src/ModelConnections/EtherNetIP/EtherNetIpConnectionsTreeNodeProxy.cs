/*
 * Extends the generic connection proxy for EtherNet/IP nodes by carrying the local slave devices
 * reported by the communication tree node. The local slave group merge node reads LocaleSlaves
 * through IEtherNetIpTreeNodeConnectionProxy to build one child per active slave. Connections and
 * ConnectionsNodes come unchanged from the base class.
 */
using System.Collections.Generic;
using Syritia.Fdt.Container;
using BelneVel.Atoms.Device;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.ModelConnections.Common;
using BelneVel.FieldbusMerge.Model.EtherNetIP;
using BelneVel.FieldbusMerge.Model.EtherNetIP.TreeNodes;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;
using System;

namespace BelneVel.FieldbusMerge.ModelConnections.EtherNetIP
{
    /// <summary>
    /// Ether net IP connections for dtm tree nodes.
    /// </summary>
    /// <typeparam name="T">Type of signals <see cref="ISignal"/></typeparam>
    public class EtherNetIpConnectionsTreeNodeProxy<T> : DtmConnectionsTreeNodeProxy<T>, IEtherNetIpTreeNodeConnectionProxy<T>
        where T : ISignal
    {
        public EtherNetIpConnectionsTreeNodeProxy(IProjectConnectionsInformation<T> connectionInformationProvider, Func<IDtmProxy, ISignalsGroup> getSignal, IDtmTreeNode dtmTreeNode,
            IEtherNetIpCommunicationTreeNode dtmTreeNodeProxy)
            : base(connectionInformationProvider, getSignal, dtmTreeNode, dtmTreeNodeProxy)
        {
            // The same communication node is passed to the base as the wrapped proxy, and only its
            // slave list reference is copied here.
            LocaleSlaves = dtmTreeNodeProxy.LocaleSlaves;
        }

        public EtherNetIpConnectionsTreeNodeProxy(IProjectConnectionsInformation<T> connectionInformationProvider, Func<IDtmProxy, ISignalsGroup> getSignal, IDtmTreeNode dtmTreeNode)
            : base(connectionInformationProvider, getSignal, dtmTreeNode)
        {
        }

        public EtherNetIpConnectionsTreeNodeProxy(IProjectConnectionsInformation<T> connectionInformationProvider, IEtherNetIpCommunicationTreeNode dtmTreeNodeProxy)
            : base(connectionInformationProvider, (IDtmTreeNodeProxy)dtmTreeNodeProxy)
        {
            LocaleSlaves = dtmTreeNodeProxy.LocaleSlaves;
        }

        public IEnumerable<IEtherNetIpLocalSlaveDeviceInfo> LocaleSlaves { get; }
    }
}
