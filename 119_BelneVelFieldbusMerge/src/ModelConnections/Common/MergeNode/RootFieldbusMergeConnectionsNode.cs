/*
 * Forms the top of the signal-connection merge tree, which has no parent node. The constructor
 * stores the signal resource provider, sets the resource merger and binds this root into the
 * partner lookup that every descendant inherits through EGetPartner. InitializeChildrenList first
 * adds a group node for each DTM child found on both sides, with protocol-specific subnodes
 * supplied by GetProvider. It then appends nodes created by connection filter providers. Nodes
 * without connections are dropped. The root itself reports no local difference and produces no
 * tasks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Fdt.Container;
using BelneVel.Dtms.Common;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.EtherNetIP.TreeNodes;
using BelneVel.FieldbusMerge.ModelConnections.EtherNetIP;
using BelneVel.FieldbusMerge.ModelConnections.EtherNetIP.MergeNode;
using BelneVel.FieldbusMerge.ModelConnections.Profinet.MergeNode;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.FieldbusMerge.ModelConnections.Common.MergeNode
{
    internal class RootFieldbusMergeConnectionsNode
        : BaseFieldbusMergeConnectionsNode<ISignal>
    {
        /// <summary>
        /// Kept after construction because AddProvidedChildren builds its filter selector from it.
        /// </summary>
        private readonly ISignalResourceProvider<ISignal>
            signalResourceProvider;

        internal RootFieldbusMergeConnectionsNode(
            ISignalResourceProvider<ISignal> signalResourceProvider,
            Func<
                RootFieldbusMergeConnectionsNode,
                string,
                bool,
                bool,
                IDtmProxy> getPartner,
            IDtmTreeNodeProxy targetDtm,
            IDtmTreeNodeProxy sourceDtm)
            : base(null, targetDtm, sourceDtm)
        {
            this.signalResourceProvider = signalResourceProvider;
            SetSignalResourceMerger(
                signalResourceProvider.SignalResourcesMerger);
            // The closure passes this root as the first argument, so the supplied lookup knows
            // which tree is asking; the device name and the two flags are forwarded unchanged.
            this.EGetPartner = (deviceName, emptyConnection, myOwnDevice) =>
                                   getPartner(
                                       this,
                                       deviceName,
                                       emptyConnection,
                                       myOwnDevice);
        }

        /// <summary>
        /// The root differs only through its descendants; with no children the result is false.
        /// </summary>
        public override bool AreConfigurationsDifferent =>
            Children.Any(x => x.AreConfigurationsDifferent);

        public override bool AreConfigurationsDifferentLocal => false;

        /// <summary>
        /// Tasks come only from descendant nodes, so callers must not ask the root for them.
        /// </summary>
        public override IEnumerable<IDtmMergeActionTask> GetMergeActionTask()
        {
            throw new NotSupportedException();
        }

        public override void InitializeChildrenList()
        {
            // Unlike the device node, this method has no null guard, so Target and Source must
            // both be set before it is called.
            var targetChildrenDtms = Target.Nodes;

            var sourceChildrenDtms = Source.Nodes;

            var mergedChildDtm = targetChildrenDtms == null
                                     ? sourceChildrenDtms
                                     : sourceChildrenDtms == null
                                         ? targetChildrenDtms
                                         : targetChildrenDtms.Union(
                                             sourceChildrenDtms,
                                             DtmTreeNodeProxy.
                                                 IdentificationDisplayNameComparer);

            if (mergedChildDtm != null)
                AddDtmChildren(
                    mergedChildDtm,
                    targetChildrenDtms,
                    sourceChildrenDtms);

            // Filter-provided nodes are added after the DTM group nodes, which fixes their order
            // in Children.
            AddProvidedChildren();
        }

        protected override IDtmTreeNodeConnectionProxy<ISignal> MakeChild(
            IProjectConnectionsInformation<ISignal> connectionInformationProvider,
            IDtmTreeNodeProxy child)
        {
            // Only device nodes whose master fieldbus is EtherNet/IP get the EtherNet/IP-specific
            // proxy; every other node gets the generic DTM proxy.
            if (child.DtmType == DtmType.Device &&
                child.MasterFieldbusProtocol == BusProtocols.EtherNetIP)
                return new EtherNetIpConnectionsTreeNodeProxy<ISignal>(
                    connectionInformationProvider,
                    child as IEtherNetIpCommunicationTreeNode);
            return new DtmConnectionsTreeNodeProxy<ISignal>(
                connectionInformationProvider,
                child);
        }

        private void AddDtmChildren(
            IEnumerable<IDtmTreeNodeProxy> mergedChildDtm,
            IEnumerable<IDtmTreeNodeProxy> targetChildrenDtms,
            IEnumerable<IDtmTreeNodeProxy> sourceChildrenDtms)
        {
            // The list is reused if it already is one; otherwise it is materialized once, so the
            // SingleOrDefault calls in the loop do not re-enumerate it. A null input becomes an
            // empty list.
            var targetChildren = targetChildrenDtms as
                                     IList<IDtmTreeNodeProxy>
                                 ?? targetChildrenDtms?.ToList()
                                 ?? new List<IDtmTreeNodeProxy>();
            var sourceChildren = sourceChildrenDtms as
                                     IList<IDtmTreeNodeProxy>
                                 ?? sourceChildrenDtms?.ToList()
                                 ?? new List<IDtmTreeNodeProxy>();

            foreach (var child in mergedChildDtm)
            {
                var targetChild =
                    targetChildren.SingleOrDefault(x => x.Equals(child));
                var sourceChild =
                    sourceChildren.SingleOrDefault(x => x.Equals(child));

                if (targetChild == null || sourceChild == null) continue;

                // The lambda captures the target child's master protocol, which decides in
                // GetProvider which kind of subnode the group receives.
                InitializeRoot(
                    targetChild,
                    sourceChild,
                    (p, t, s) => GetProvider(targetChild.MasterFieldbusProtocol, p, t, s));
            }
        }

        private void AddProvidedChildren()
        {
            var filterSelector = new FieldBusConnectionFilterProviderSelector<ISignal>(
                signalResourceProvider,
                Target,
                Source);

            // The two predicates let the selector keep only signals whose partner device resolves
            // on the matching side.
            foreach (
                var connectionFilterProvider in
                    filterSelector.GetFilterProviders(
                        HasTargetPartnerDevice,
                        HasSourcePartnerDevice))
            {
                var connectionMergeNode =
                    connectionFilterProvider.CreateMergeNode(
                        this,
                        Target,
                        Source);

                // Nodes without connections are discarded before their children are built.
                if (!connectionMergeNode.HasConnections) continue;

                connectionMergeNode.InitializeChildrenList();

                Children.Add(connectionMergeNode);
            }
        }

        /// <summary>
        /// Non-FDT signals always pass. An FDT signal passes only if the partner lookup finds its
        /// device with emptyConnection and myOwnDevice both false; the target variant below sets
        /// both to true.
        /// </summary>
        private bool HasSourcePartnerDevice(ISignal signal)
        {
            if (!signal.IsFdtSignal) return true;

            if (EGetPartner(signal.FdtDeviceName, false, false) != null)
                return true;

            return false;
        }

        private bool HasTargetPartnerDevice(ISignal signal)
        {
            if (!signal.IsFdtSignal) return true;

            if (EGetPartner(signal.FdtDeviceName, true, true) != null)
                return true;

            return false;
        }

        /// <summary>
        /// This is an iterator that yields at most one node: Profinet and EtherNet/IP nodes are
        /// initialized and always yielded, a raw Ethernet node is yielded only if it has
        /// connections, and any other protocol yields nothing.
        /// </summary>
        private IEnumerable<IFieldbusMergeConnectionsNode> GetProvider(
            BusProtocols fieldbusProtocol,
            IFieldbusMergeConnectionsNode parent,
            IDtmTreeNodeProxy target,
            IDtmTreeNodeProxy source)
        {
            switch (fieldbusProtocol)
            {
                case BusProtocols.Profinet:
                    var profinetMergeKrcNode =
                        new ProfinetMergeKrcConnectionsNode<ISignal>(
                            parent,
                            target,
                            source);
                    profinetMergeKrcNode.InitializeChildrenList();
                    yield return profinetMergeKrcNode;
                    break;
                case BusProtocols.EtherNetIP:
                    var etherNetIpLocalSlaveGroupConnectionMergeNode =
                        new
                            EtherNetIpLocalSlaveGroupConnectionMergeNode
                                <ISignal>(parent, target, source);
                    etherNetIpLocalSlaveGroupConnectionMergeNode
                    .InitializeChildrenList();
                    yield return
                        etherNetIpLocalSlaveGroupConnectionMergeNode;
                    break;
                case BusProtocols.RawEthernet:
                    // The raw Ethernet node is parented to this root rather than to the group node
                    // passed in as p, and the true flag gives it the IO mapping icon.
                    var fieldBusDeviceMergeConnectionsNode =
                        new FieldBusDeviceMergeConnectionsNode<ISignal>(
                            this,
                            target,
                            source,
                            true);
                    if (fieldBusDeviceMergeConnectionsNode.HasConnections)
                        yield return fieldBusDeviceMergeConnectionsNode;
                    break;
            }
        }

        private void InitializeRoot(
            IDtmTreeNodeProxy _targetChild,
            IDtmTreeNodeProxy _sourceChild,
            Func<IFieldbusMergeConnectionsNode,
                IDtmTreeNodeProxy,
                IDtmTreeNodeProxy,
                IEnumerable<IFieldbusMergeConnectionsNode>> nodeProvider)
        {
            // Both sides are wrapped through this class's MakeChild override, using the root's own
            // sides as the connection information.
            var targetChild =
                MakeChild(Target as IDtmTreeNodeConnectionProxy<ISignal>, _targetChild);
            var sourceChild =
                MakeChild(Source as IDtmTreeNodeConnectionProxy<ISignal>, _sourceChild);

            var fieldBusGroupMergeConnectionsNode =
                new FieldBusGroupMergeConnectionsNode<ISignal>(
                    this,
                    targetChild,
                    sourceChild,
                    nodeProvider);
            // The group is initialized before the HasConnections check, and a group without
            // connections is not added.
            fieldBusGroupMergeConnectionsNode.InitializeChildrenList();

            if (fieldBusGroupMergeConnectionsNode.HasConnections)
                Children.Add(fieldBusGroupMergeConnectionsNode);
        }
    }
}
