namespace BelneVel.FieldbusMerge.Model.Generic.MergeTasks
{
    using System;
    using BelneVel.FieldbusMerge.Interfaces;
    using BelneVel.FieldbusMerge.Model.Common;
    using BelneVel.FieldbusMerge.Model.Common.MergeTasks;
    using BelneVel.Merge;

    /// <summary>
    /// Represent the merge task for a generic gateway.
    /// </summary>
    /// <seealso cref="DtmMergeActionTask" />
    internal class GenericGatewayMergeTask : DtmMergeActionTask
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GenericGatewayMergeTask" /> class.
        /// </summary>
        /// <param name="signalMerger">The signal merger.</param>
        /// <param name="mergeAction">The merge action.</param>
        /// <param name="target">The target.</param>
        /// <param name="source">The source.</param>
        internal GenericGatewayMergeTask(IFieldBusSignalMerger signalMerger, MergeAction mergeAction, IDtmTreeNodeProxy target, IDtmTreeNodeProxy source) : base(signalMerger, mergeAction, target, source)
        {
        }

        /// <summary>
        /// Executes the merge.
        /// </summary>
        /// <returns>The merge action as callback method</returns>
        public override Action ExecuteMerge()
        {
            // The work is deferred. Nothing happens until the caller invokes the returned action,
            // and MergeAction is read at that moment rather than when ExecuteMerge is called.
            return () => { TransportInformation(MergeAction); };
        }

        private void TransportInformation(MergeAction action)
        {
            switch (action)
            {
                case MergeAction.Add:
                    AddExecute();
                    break;
                case MergeAction.Remove:
                    DeleteExecute();
                    break;
                // No operation leaves the target untouched on purpose.
                case MergeAction.None:
                    {
                        break;
                    }
                // Any other merge action is rejected with an exception instead of being ignored.
                default:
                    throw new ArgumentOutOfRangeException(nameof(action), action, null);
            }
        }
    }
}
