/*
 * Carries out an Add or Remove for a generic communication node as a deferred action. The work is
 * delegated to the AddExecute and DeleteExecute methods of DtmMergeActionTask.
 */
using System;

using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common;
using BelneVel.FieldbusMerge.Model.Common.MergeTasks;

using BelneVel.Merge;
namespace BelneVel.FieldbusMerge.Model.Generic.MergeTasks
{

    /// <inheritdoc />
    internal class GenericCommunicationMergeTask : DtmMergeActionTask
    {
        /// <inheritdoc />
        public GenericCommunicationMergeTask(IFieldBusSignalMerger signalMerger, 
                                             MergeAction mergeAction,
                                             IDtmTreeNodeProxy target,
                                             IDtmTreeNodeProxy source)
        : base(signalMerger, mergeAction, target, source)
        {
        }

        /// <inheritdoc />
        public override Action ExecuteMerge()
        {
            // MergeAction is read when the returned delegate runs, not when ExecuteMerge is
            // called.
            return () => TransportInformation(MergeAction);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // Produces text such as "Add:Target - X, Source - Y", using each node's ToString.
            return $"{MergeAction}:{"Target"} - {Target}, {"Source"} - {Source}";
        }

        private void TransportInformation(MergeAction action)
        {
            switch (action)
            {          
                case MergeAction.None:
                    break;
                case MergeAction.Add:
                    AddExecute();
                    break;
                case MergeAction.Remove:
                    DeleteExecute();
                    break;                
                default:
                    // None does nothing. Any other action, Change included, throws
                    // NotSupportedException with the literal message "action".
                    throw new NotSupportedException("action");
            }
        }
    }
}
