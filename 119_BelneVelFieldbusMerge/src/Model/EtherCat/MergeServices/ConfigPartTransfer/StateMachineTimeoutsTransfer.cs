/*
 * A transform step that assigns the StateMachineTimeouts captured at construction to the target
 * config's EtherCatUserDefinedBus, then returns the config so the pipeline can continue.
 */
using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;
using BelneVel.FieldbusMerge.Model.Common.Pipelines;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Interfaces;

namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.ConfigPartTransfer
{
    internal class StateMachineTimeoutsTransfer: ITransform<IEtherCatConfig>
    {
        private readonly StateMachineTimeouts sourceStateMachine;
        internal StateMachineTimeoutsTransfer(StateMachineTimeouts stateMachine)
        {
            sourceStateMachine = stateMachine;
        }

        public IEtherCatConfig Execute(IEtherCatConfig input)
        {
            input.EtherCatUserDefinedBus.StateMachineTimeouts = sourceStateMachine;
            return input;
        }
    }
}
