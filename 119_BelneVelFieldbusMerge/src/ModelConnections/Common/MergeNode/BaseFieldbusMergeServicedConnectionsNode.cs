/*
 * Connection node that hands its comparison to a FieldBusMergeConnectionsService, created in the
 * constructor with this node as the signal filter. The local difference is computed once from the
 * service and cached until ResetState. When the node has children, the aggregate difference comes
 * from them instead. HasConnections adds the service's own check to the children's result.
 */
using System.Linq;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.ModelConnections.Common.MergeService;
using BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts;

namespace BelneVel.FieldbusMerge.ModelConnections.Common.MergeNode
{
    internal abstract class BaseFieldbusMergeServicedConnectionsNode<T> : BaseFieldbusMergeConnectionsNode<T> where T : ISignal
    {
        protected IConnectionMergeService mergeService;
        private bool? areConfigurationsDifferentLocal;


        internal BaseFieldbusMergeServicedConnectionsNode(
            IFieldbusMergeConnectionsNode parent,
            IDtmTreeNodeProxy targetDtm,
            IDtmTreeNodeProxy sourceDtm
            )
            : base(parent, targetDtm, sourceDtm)
        {
            // Reads parent.EGetPartner, so the parent must not be null. SignalResourcesMerger is
            // read once, here, before this node can set its own, so the value comes from the
            // parent chain.
            mergeService = new FieldBusMergeConnectionsService<T>(parent.EGetPartner, this, SignalResourcesMerger);
        }

        public override bool AreConfigurationsDifferent
        {
            get
            {
                // When children exist, this node's own data is not consulted.
                if (Children.Any())
                {
                    return Children.Any(x => x.AreConfigurationsDifferent);
                }
                return AreConfigurationsDifferentLocal;
            }
        }

        public override bool AreConfigurationsDifferentLocal
        {
            get
            {
                // A null nullable bool means not yet computed, so the service is queried at most
                // once per reset.
                if (!areConfigurationsDifferentLocal.HasValue)
                {
                    areConfigurationsDifferentLocal = !HasSameInformation();
                }
                return areConfigurationsDifferentLocal.Value;
            }
        }

        /// <summary>
        /// Asks the service first; the children's check runs only if the service finds nothing.
        /// </summary>
        public override bool HasConnections => mergeService.HasAnyInformation(Source, Target) || base.HasConnections;

        public override void ResetState()
        {
            // Clears the cache so the next read recomputes it.
            areConfigurationsDifferentLocal = null;
            base.ResetState();
        }

        private bool HasSameInformation()
        {
            return mergeService.HasSameInformation(Source, Target);
        }
    }
}
