/*
 * Wraps a DTM tree node proxy so that it also exposes the signal connections that touch that
 * device, read from a shared connections information provider. Connections is filtered lazily on
 * each enumeration. ConnectionsNodes wraps each child node in a new proxy that reuses the same
 * provider, so every level of the subtree answers connection queries from one source.
 */
using System.Collections.Generic;
using Syritia.Fdt.Container;
using BelneVel.Atoms.Device;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;
using System;

namespace BelneVel.FieldbusMerge.ModelConnections.Common
{
    /// <summary>
    /// Generic connection node proxy.
    /// </summary>
    /// <typeparam name="T">Type of signals <see cref="ISignal"/></typeparam>
    public class DtmConnectionsTreeNodeProxy<T> : DtmTreeNodeProxy, IDtmTreeNodeConnectionProxy<T>
        where T : ISignal
    {
        public DtmConnectionsTreeNodeProxy(IProjectConnectionsInformation<T> connectionInformationProvider, Func<IDtmProxy, ISignalsGroup> getSignal, IDtmTreeNode dtmTreeNode,
            IDtmTreeNodeProxy dtmTreeNodeProxy)
            :base(getSignal, dtmTreeNode, dtmTreeNodeProxy)
        {
            ConnectionInformationProvider = connectionInformationProvider;
        }

        public DtmConnectionsTreeNodeProxy(IProjectConnectionsInformation<T> connectionInformationProvider, Func<IDtmProxy, ISignalsGroup> getSignal, IDtmTreeNode dtmTreeNode)
            :this(connectionInformationProvider, getSignal, dtmTreeNode, null)
        {
            ConnectionInformationProvider = connectionInformationProvider;
        }

        public DtmConnectionsTreeNodeProxy(IProjectConnectionsInformation<T> connectionInformationProvider, IDtmTreeNodeProxy dtmTreeNodeProxy)
            :base(dtmTreeNodeProxy)
        {
            ConnectionInformationProvider = connectionInformationProvider;
        }

        public IProjectConnectionsInformation<T> ConnectionInformationProvider { get; }

        public IEnumerable<IConnection<T>> Connections
        {
            get
            {
                // With no provider the iterator ends at once, so callers get an empty sequence
                // rather than null.
                if (ConnectionInformationProvider != null)
                {
                    // A connection belongs to this node when either Signal1 or Signal2 names this
                    // device's system tag, so a link between two devices appears under both of
                    // them. DtmProxy must be an IProjectNode or the cast throws.
                    foreach (IConnection<T> connection in ConnectionInformationProvider.FilterConnections(
                        x => string.Equals(x.Signal1.FdtDeviceName, ((IProjectNode)DtmProxy).SystemTag) || string.Equals(x.Signal2.FdtDeviceName, ((IProjectNode)DtmProxy).SystemTag)))
                    {
                        yield return connection;
                    }
                }
            }
        }

        public IEnumerable<IDtmTreeNodeConnectionProxy<T>> ConnectionsNodes
        {
            get
            {
                foreach (IDtmTreeNodeProxy node in Nodes)
                {
                    // New wrappers are created on every enumeration, so two reads of this property
                    // do not return the same proxy objects.
                    yield return new DtmConnectionsTreeNodeProxy<T>(ConnectionInformationProvider, node);
                }
            }
        }
    }
}
