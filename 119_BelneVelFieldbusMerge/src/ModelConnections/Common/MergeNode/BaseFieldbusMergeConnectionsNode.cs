/*
 * Abstract base for merge-tree nodes that compare the signal connections of a target and a source
 * device tree node. Each node copies the partner-lookup delegate from its parent when built. The
 * signal-resources merger is found by walking up the parent chain until a node that called
 * SetSignalResourceMerger is reached. GetDifferenceBuilder treats Target and Source as connection
 * proxies and diffs their connections after FilterConnectionSignal, which keeps every signal
 * unless a subclass overrides it. MakeChild wraps a child tree node in a connection proxy that
 * shares the parent's connection information provider.
 */
using System;
using System.Linq;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeNodes;
using BelneVel.FieldbusMerge.ModelConnections.Common.MergeService;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.FieldbusMerge.ModelConnections.Common.MergeNode
{
    internal abstract class BaseFieldbusMergeConnectionsNode<T> : BaseFieldbusMergeNode, IFieldbusMergeConnectionsNode,
        IConnectionFilterService<T> where T : ISignal
    {
        private ISignalResourcesMerger<T> signalResourcesMerger;

        protected BaseFieldbusMergeConnectionsNode(IFieldbusMergeConnectionsNode parent, IDtmTreeNodeProxy target,
            IDtmTreeNodeProxy source)
            : base(parent, target, source)
        {
            // A root node has no parent, so EGetPartner stays null unless a subclass sets it
            // through the protected setter.
            if (parent != null)
            {
                EGetPartner = parent.EGetPartner;
            }
        }

        /// <summary>
        /// Keeps every signal by default. The flag is true when the source side is filtered and
        /// false for the target side, in both GetDifferences and the merge service.
        /// </summary>
        public virtual bool FilterConnectionSignal(T signal, bool sourceConnections)
        {
            return true;
        }
        public Func<string, bool, bool, Syritia.Fdt.Container.IDtmProxy> EGetPartner { get; protected set; }

        public virtual bool HasConnections
        {
            get
            {
                // True only when some child that is itself a connections node reports connections.
                // A node with no such children gives false, and subclasses add their own data on
                // top.
                if (Children.OfType<IFieldbusMergeConnectionsNode>().Any(x => x.HasConnections))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Adds no children here; subclasses fill Children themselves.
        /// </summary>
        public override void InitializeChildrenList()
        {
        }

        /// <summary>
        /// The target side is filtered with false and the source side with true, as in the merge
        /// service.
        /// </summary>
        protected virtual FieldbusDiffBuilderForConnection<T> GetDifferences(IDtmTreeNodeConnectionProxy<T> a, IDtmTreeNodeConnectionProxy<T> b, ISignalResourceProvider<T> signalResourceProvider, Predicate<BelneVel.Dtms.Common.Helpers.DifferenceInformationType> filter)
        {
            // Each predicate keeps entries whose FdtDeviceName equals the system tag of its side.
            // If a side is null its tag is null, so only entries with a null FdtDeviceName match
            // it.
            var result = new FieldbusDiffBuilderForConnection<T>(x => string.Equals(x.FdtDeviceName, a?.SystemTag), x => string.Equals(x.FdtDeviceName, b?.SystemTag), signalResourceProvider, filter);
            // A connection is kept when either of its two signals passes the filter. If a side is
            // null, the whole null-conditional chain yields null and null is passed to
            // BuildDifferences.
            result.BuildDifferences(a?.Connections.Where(c => FilterConnectionSignal(c.Signal1, false) || FilterConnectionSignal(c.Signal2, false)).ToList(),
            b?.Connections.Where(c => FilterConnectionSignal(c.Signal1, true) || FilterConnectionSignal(c.Signal2, true)).ToList());
            return result;
        }

        protected ISignalResourcesMerger<T> SignalResourcesMerger
        {
            get
            {
                // Returns this node's own merger if set, otherwise the parent's, recursively. The
                // chain stops with null at a parent that is not a BaseFieldbusMergeConnectionsNode
                // of the same T.
                return signalResourcesMerger ?? ((Parent as BaseFieldbusMergeConnectionsNode<T>)?.SignalResourcesMerger);
            }
        }
        public FieldbusDiffBuilderForConnection<T> GetDifferenceBuilder(ISignalResourceProvider<T> signalResourceProvider, Predicate<BelneVel.Dtms.Common.Helpers.DifferenceInformationType> filter)
        {
            // If Target or Source is not a connection proxy, the cast passes null for that side.
            return GetDifferences(Target as IDtmTreeNodeConnectionProxy<T>, Source as IDtmTreeNodeConnectionProxy<T>, signalResourceProvider, filter);
        }
        protected IDtmTreeNodeConnectionProxy<T> MakeChild(IDtmTreeNodeConnectionProxy<T> parent, IDtmTreeNodeProxy child)
        {
            // The parent proxy is dereferenced, so it must not be null.
            return MakeChild(parent.ConnectionInformationProvider, child);
        }

        /// <summary>
        /// Overridable so subclasses can choose the proxy type used for children.
        /// </summary>
        protected virtual IDtmTreeNodeConnectionProxy<T> MakeChild(IProjectConnectionsInformation<T> connectionInformationProvider, IDtmTreeNodeProxy child)
        {
            return new DtmConnectionsTreeNodeProxy<T>(connectionInformationProvider, child);
        }

        protected void SetSignalResourceMerger(ISignalResourcesMerger<T> merger)
        {
            this.signalResourcesMerger = merger;
        }
    }
}
