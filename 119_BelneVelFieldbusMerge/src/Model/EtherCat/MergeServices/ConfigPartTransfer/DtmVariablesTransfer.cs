/*
 * A transform step that copies five members of a source DtmVariables onto the DtmVariables already
 * present in the target config, and returns that config for the next pipeline step.
 */
using BelneVel.Dtms.Common.Xml.FDTDataTypesSchema;
using BelneVel.FieldbusMerge.Model.Common.Pipelines;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Interfaces;

namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.ConfigPartTransfer
{
    internal class DtmVariablesTransfer: ITransform<IEtherCatConfig>
    {
        private readonly DtmVariables dtmVariablesSource;
        internal DtmVariablesTransfer(DtmVariables source)
        {
            dtmVariablesSource = source;
        }

        public IEtherCatConfig Execute(IEtherCatConfig input)
        {
            // Members are written into the target's existing DtmVariables instance rather than
            // replacing it. That instance must therefore be non-null, and any member not listed
            // here keeps the target's value.
            input.DtmVariables.DtmVariable = dtmVariablesSource.DtmVariable;
            input.DtmVariables.DtmVariables_1 = dtmVariablesSource.DtmVariables_1;
            input.DtmVariables.SemanticInformation = dtmVariablesSource.SemanticInformation;
            input.DtmVariables.descriptor = dtmVariablesSource.descriptor;
            input.DtmVariables.name = dtmVariablesSource.name;
            return input;
        }
    }
}
