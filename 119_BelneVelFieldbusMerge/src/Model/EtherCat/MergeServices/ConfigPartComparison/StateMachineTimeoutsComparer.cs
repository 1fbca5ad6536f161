/*
 * Checks whether the state machine timeouts on the source and target user-defined buses are equal
 * and, if not, registers a StateMachineTimeoutsTransfer of the source timeouts. One lambda holds
 * the comparison and reads the target value each time it runs, and both Execute and
 * GetDetailChanges call it. The details hold at most one entry carrying only the description.
 */
using BelneVel.Dtms.Common.Helpers;
using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;
using BelneVel.FieldbusMerge.Model.Common.Pipelines;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.ConfigPartTransfer;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Interfaces;
using BelneVel.FieldbusMerge.Properties;
using BelneVel.FieldbusMerge.Utils;
using System;
using System.Collections.Generic;

namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.ConfigPartComparison
{
    internal class StateMachineTimeoutsComparer : IDetailedComparison<bool>
    {
        private readonly StateMachineTimeouts stateMachine;
        private readonly Func<bool> stateMachineCompare;
        private readonly IPipeline<IEtherCatConfig> transferPipe;

        /// <summary>
        /// Yields one description-only entry when the timeouts differ and nothing when they match;
        /// the individual timeout values are not listed.
        /// </summary>
        public IEnumerable<IDifferenceInformation> GetDetailChanges()
        {
            if (!stateMachineCompare())
            {
                yield return new DifferenceInformation(Description);
            }
        }

        public StateMachineTimeoutsComparer(IEtherCatConfig source, IEtherCatConfig target, IPipeline<IEtherCatConfig> transferPipeline)
        {
            stateMachine = source.EtherCatUserDefinedBus.StateMachineTimeouts;
            // Uses the == operator of StateMachineTimeouts. The source value is fixed at
            // construction, while the target is read when the lambda is invoked.
            stateMachineCompare = () => stateMachine == target.EtherCatUserDefinedBus.StateMachineTimeouts;
            transferPipe = transferPipeline;
        }

        /// <summary>
        /// Passes the input through when the timeouts match, so a false from an earlier step is
        /// kept. On a difference it queues the source timeouts and returns false.
        /// </summary>
        public bool Execute(bool input)
        {
            if (stateMachineCompare())
            {
                return input;
            }

            transferPipe.Register(new StateMachineTimeoutsTransfer(stateMachine));
            return false;
        }

        public string Description => Resources.StateMachineTimeoutsComparerDescription;
    }
}
