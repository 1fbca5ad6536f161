/*
 * A transform step that replaces the target bus's EtherCATSlaveController register array with the
 * array captured at construction. Because arrays are reference types, source and target then share
 * one array.
 */
using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;
using BelneVel.FieldbusMerge.Model.Common.Pipelines;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Interfaces;

namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.ConfigPartTransfer
{
    internal class EtherCaTSlaveControllerTransfer: ITransform<IEtherCatConfig>
    {
        private readonly Register[] etherCatSlaveController;
        internal EtherCaTSlaveControllerTransfer(Register[] source)
        {
            etherCatSlaveController = source;
        }

        public IEtherCatConfig Execute(IEtherCatConfig input)
        {
            input.EtherCatUserDefinedBus.EtherCATSlaveController = etherCatSlaveController;
            return input;
        }
    }
}
