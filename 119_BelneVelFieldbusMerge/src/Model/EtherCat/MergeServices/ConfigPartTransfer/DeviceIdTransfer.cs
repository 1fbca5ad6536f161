/*
 * A transform step that copies DeviceId from a gateway DTM fixed at construction onto the target
 * it receives. It returns that same target so the next pipeline step can continue from it.
 */
using BelneVel.Dtms.Common.Interfaces.Profibus;
using BelneVel.FieldbusMerge.Model.Common.Pipelines;

namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.ConfigPartTransfer
{
    internal class DeviceIdTransfer: ITransform<IEtherCatProfibusMasterGatewayDtm>
    {
        private readonly IEtherCatProfibusMasterGatewayDtm source; 

        internal DeviceIdTransfer(IEtherCatProfibusMasterGatewayDtm source)
        {
            this.source = source;
        }
        public IEtherCatProfibusMasterGatewayDtm Execute(IEtherCatProfibusMasterGatewayDtm target)
        {
            target.DeviceId = source.DeviceId;
            return target;
        }
    }
}
