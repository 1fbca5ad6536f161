/*
 * A pipeline over EtherCAT configs that applies each registered transform in turn, feeding each
 * one the previous output, and returns the final config.
 */
using BelneVel.FieldbusMerge.Model.Common.Pipelines;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Interfaces;

namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Pipelines
{
    internal class EtherCatConfigTransfer : Pipeline<IEtherCatConfig>
    {
        public override IEtherCatConfig Process(IEtherCatConfig input)
        {
            foreach (var t in Filters)
                input = t.Execute(input);

            return input;
        }
    }
}
