using System;
using BelneVel.FieldbusMerge.Interfaces;
using BelneVel.FieldbusMerge.Model.Common.MergeTasks;
using BelneVel.Merge;
using BelneVel.FieldbusMerge.Model.Common;

namespace BelneVel.FieldbusMerge.Model.EtherNetIP.MergeTasks
{
    /// <summary>
    /// This task implements merger for Ether Net IP device in order to add or delete.
    /// </summary>
    public class EtherNetIpDeviceMergeTask : DtmMergeActionTask
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="signalMerger">Signal Merger.</param>
        /// <param name="mergeAction">Merge action.</param>
        /// <param name="target">Target dtm node proxy.</param>
        /// <param name="sourceDtm">Source dtm node proxy.</param>
        public EtherNetIpDeviceMergeTask(IFieldBusSignalMerger signalMerger, MergeAction mergeAction, IDtmTreeNodeProxy target, IDtmTreeNodeProxy sourceDtm)
          : base(signalMerger, mergeAction, target, sourceDtm)
        {
        }

        /// <inheritdoc />
        public override bool CanExecuteMerge()
        {
            return true;
        }

        /// <inheritdoc />
        public override Action ExecuteMerge()
        {
            // Only Add and Delete return work; every other action returns null, so callers must
            // handle a null action.
            switch (this.MergeAction)
            {
                case MergeAction.Add:
                    {
                        return () =>
                        {
                            this.AddExecute();
                        };
                    }

                case MergeAction.Delete:
                    {
                        return () =>
                        {
                            this.DeleteExecute();
                        };
                    }

                default:
                    {
                        return null;
                    }
            }
        }
    }
}
