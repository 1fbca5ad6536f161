/*
 * A pipeline over gateway DTMs that passes the input through each registered filter in turn. Each
 * filter receives the previous filter's output.
 */
using BelneVel.Dtms.Common.Interfaces.Profibus;
using BelneVel.FieldbusMerge.Model.Common.Pipelines;

namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Pipelines
{
    internal class DeviceIdTransfer : Pipeline<IEtherCatProfibusMasterGatewayDtm>
    {
        public override IEtherCatProfibusMasterGatewayDtm Process(IEtherCatProfibusMasterGatewayDtm input)
        {
            foreach (var t in Filters)
                input = t.Execute(input);

            return input;
        }
    }
}
