/*
 * Merge service for one pair of connection nodes. It compares their filtered connections, reports
 * whether there is anything to show, and carries out merge actions on the target's connections and
 * resources. The connection filter is applied per side: true for source and false for target.
 * Comparison is done by FieldBusConnectionsComparer. Signals and resources are passed on through
 * FieldBusMergeConnectionsResourcesMerger. Actions are logged through a message logger whose texts
 * are keyed in a resources class.
 */
using System;
using System.Linq;
using Syritia.Fdt.Container;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.CoreUtil.Logging;
using BelneVel.FieldbusMerge.ModelConnections.Common.MergeNode;
using BelneVel.Merge;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.FieldbusMerge.ModelConnections.Common.MergeService
{
    internal class FieldBusMergeConnectionsService<T> : IConnectionMergeService where T : ISignal
    {
        /// <summary>
        /// Passed to ReParent when source connections are copied onto the target device.
        /// </summary>
        private readonly Func<string, bool, bool, IDtmProxy> getPartner;
        private readonly IConnectionFilterService<T> connectionFilter;
        private readonly FieldBusConnectionsComparer<T> fieldBusConnectionsComparer;
        private readonly FieldBusMergeConnectionsResourcesMerger<T> fieldBusMergeConnectionsLangTextService;

        public FieldBusMergeConnectionsService(Func<string, bool, bool, IDtmProxy> getPartner, IConnectionFilterService<T> connectionFilter, ISignalResourcesMerger<T> langTextMergerService)
        {
            this.getPartner = getPartner;
            this.connectionFilter = connectionFilter;
            // The resources merger gets the source-side filter first and the target-side filter
            // second, plus a fixed adapter name string.
            fieldBusMergeConnectionsLangTextService = new FieldBusMergeConnectionsResourcesMerger<T>("Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter", x => connectionFilter.FilterConnectionSignal(x, true), x => connectionFilter.FilterConnectionSignal(x, false), langTextMergerService);
            fieldBusConnectionsComparer = new FieldBusConnectionsComparer<T>(langTextMergerService);
            logger = new MessageLogger("General", "BelneVel.FieldbusMerge.Properties.Resources");
        }

        private readonly IMessageLogger logger;

        public bool TransportInformation(MergeAction action, IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            // Nodes that are not connection proxies become null and are handled by the null rules
            // in GetDiferenceInformation.
            var sourceConnection = source as IDtmTreeNodeConnectionProxy<T>;
            var targetConnection = target as IDtmTreeNodeConnectionProxy<T>;
            switch (action)
            {
                case MergeAction.ReplaceById:
                case MergeAction.ReplaceByDisplayName:
                case MergeAction.Replace:
                case MergeAction.Add:
                case MergeAction.CopyConnection:
                    // Logged before the target is checked, so the message appears even when
                    // nothing is transferred. Reads source.DisplayName, so source must not be
                    // null.
                    logger.AddInfo("TransferedConnectionsFromTo", source.DisplayName, target.DisplayName);
                    if (targetConnection != null)
                    {
                        // Connections are replaced only when the comparer reports a connection
                        // difference. The target's matching connections are removed first, so the
                        // copied ones do not sit next to the old ones.
                        if (GetDiferenceInformation(sourceConnection, targetConnection) == FieldBusConnectionsComparerResult.Connection)
                        {
                            // Removes only connections of this target device that pass the
                            // target-side filter; all other connections in the provider stay.
                            targetConnection.ConnectionInformationProvider.RemoveNodeConnections(
                                x => x.FdtDeviceName == targetConnection.DtmProxy.SystemTag && connectionFilter.FilterConnectionSignal(x, false));
                            // AddConnections returns both signals of every copied connection, and
                            // these are handed on for signal transfer.
                            fieldBusMergeConnectionsLangTextService.TransferSignals(AddConnections(sourceConnection, targetConnection));
                        }
                        // Resources are transferred whether or not the connections differed.
                        fieldBusMergeConnectionsLangTextService.TransferResources(sourceConnection, targetConnection);
                    }
                    break;
                case MergeAction.Delete:
                    // Removal happens only on a difference. A null source with a non-null target
                    // counts as a difference, so the target's filtered connections are removed.
                    if (targetConnection != null && GetDiferenceInformation(sourceConnection, targetConnection) == FieldBusConnectionsComparerResult.Connection)
                    {
                        logger.AddInfo("RemoveConnectionsFrom", source.DisplayName, target.DisplayName);
                        targetConnection.ConnectionInformationProvider.RemoveNodeConnections(
                            x => x.FdtDeviceName == targetConnection.DtmProxy.SystemTag && connectionFilter.FilterConnectionSignal(x, false));
                    }
                    break;
                default:
                    // Every path returns false, including the handled actions below.
                    return false;
            }
            return false;
        }

        public bool HasSameInformation(IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            // Both sides null compare as Equal, so this returns true.
            return GetDiferenceInformation(source as IDtmTreeNodeConnectionProxy<T>, target as IDtmTreeNodeConnectionProxy<T>) == FieldBusConnectionsComparerResult.Equal;
        }

        public bool HasAnyInformation(IActiveDtmTreeNode source, IActiveDtmTreeNode target)
        {
            // The source side is checked with the source filter and the target side with the
            // target filter; either side with a kept connection is enough.
            if (source is IDtmTreeNodeConnectionProxy<T> s && s.Connections.Any(c => connectionFilter.FilterConnectionSignal(c.Signal1, true) || connectionFilter.FilterConnectionSignal(c.Signal2, true)))
            {
                return true;
            }
            if (target is IDtmTreeNodeConnectionProxy<T> t && t.Connections.Any(c => connectionFilter == null || (connectionFilter.FilterConnectionSignal(c.Signal1, false) || connectionFilter.FilterConnectionSignal(c.Signal2, false))))
            {
                return true;
            }
            return false;
        }

        private System.Collections.Generic.IEnumerable<ISignal> AddConnections(IDtmTreeNodeConnectionProxy<T> sourceConnection, IDtmTreeNodeConnectionProxy<T> targetConnection)
        {
            var updatedSignals = new System.Collections.Generic.List<ISignal>();
            if (sourceConnection != null)
            {
                // The source connections' groups are collected and merged into the target's
                // provider before any connection is added to it.
                var sourceGroups = new GroupMerger<T>(sourceConnection.ConnectionInformationProvider);
                foreach (var sourceConnectChild in sourceConnection.Connections.Where(c => connectionFilter.FilterConnectionSignal(c.Signal1, true) || connectionFilter.FilterConnectionSignal(c.Signal2, true)))
                {
                    sourceGroups.AddConnection(sourceConnectChild);
                }
                sourceGroups.MergeGroups(targetConnection.ConnectionInformationProvider);

                foreach (var sourceConnectChild in sourceConnection.Connections.Where(c => connectionFilter.FilterConnectionSignal(c.Signal1, true) || connectionFilter.FilterConnectionSignal(c.Signal2, true)))
                {
                    // Each kept source connection is re-parented from the source device to the
                    // target device, with getPartner passed along, and then added to the target
                    // provider.
                    targetConnection.ConnectionInformationProvider.AddConnection(sourceConnectChild.ReParent(sourceConnection.DtmProxy, targetConnection.DtmProxy, getPartner));
                    // Both signals are added for every connection, so a signal used by several
                    // connections appears more than once.
                    updatedSignals.Add(sourceConnectChild.Signal1);
                    updatedSignals.Add(sourceConnectChild.Signal2);
                }
            }
            return updatedSignals;
        }

        private FieldBusConnectionsComparerResult GetDiferenceInformation(IDtmTreeNodeConnectionProxy<T> sourceConnection, IDtmTreeNodeConnectionProxy<T> targetConnection)
        {
            // Both sides null count as equal, and exactly one null side counts as a connection
            // difference. Example: a source device with no counterpart in the target gives
            // Connection.
            if (sourceConnection == null && targetConnection == null)
            {
                return FieldBusConnectionsComparerResult.Equal;
            }
            if (sourceConnection == null || targetConnection == null)
            {
                return FieldBusConnectionsComparerResult.Connection;
            }

            // Each side is filtered with its own flag before the comparer sees the lists.
            var sourceDeviceServices = sourceConnection.Connections.Where(c => connectionFilter.FilterConnectionSignal(c.Signal1, true) || connectionFilter.FilterConnectionSignal(c.Signal2, true)).ToList();
            var targetDeviceServices = targetConnection.Connections.Where(c => connectionFilter.FilterConnectionSignal(c.Signal1, false) || connectionFilter.FilterConnectionSignal(c.Signal2, false)).ToList();

            return fieldBusConnectionsComparer.HasSameConnections(sourceDeviceServices, targetDeviceServices);
        }
    }
}
