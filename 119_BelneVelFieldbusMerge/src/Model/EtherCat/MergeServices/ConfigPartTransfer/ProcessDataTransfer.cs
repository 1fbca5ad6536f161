/*
 * A transform step that carries the cyclic-data layout from a source config to a target config.
 * The constructor captures the source bus's FMMU, sync manager, Su, mailbox, receive PDO and
 * transmit PDO values. Execute then writes all six onto the target bus together.
 */
using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;
using BelneVel.FieldbusMerge.Model.Common.Pipelines;
using BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.Interfaces;

namespace BelneVel.FieldbusMerge.Model.EtherCat.MergeServices.ConfigPartTransfer
{
    internal class ProcessDataTransfer: ITransform<IEtherCatConfig>
    {
        private readonly Fmmu[] fmmu;
        private readonly Mailbox mailbox;
        private readonly Pdo[] receiverPdo;
        private readonly Sm[] sm;
        private readonly Su[] su;
        private readonly Pdo[] transceiverPdo;

        /// <summary>
        /// The values are taken once, here. If the source bus properties are reassigned later,
        /// Execute still writes the old values, while the captured arrays remain shared by
        /// reference.
        /// </summary>
        internal ProcessDataTransfer(IEtherCatConfig sourceConfig)
        {
            var sourceCyclicData = sourceConfig.EtherCatUserDefinedBus;
            fmmu = sourceCyclicData.Fmmu;
            sm = sourceCyclicData.Sm;
            su = sourceCyclicData.Su;
            mailbox = sourceCyclicData.Mailbox;
            receiverPdo = sourceCyclicData.RxPdoList;
            fmmu = sourceCyclicData.Fmmu;
            transceiverPdo = sourceCyclicData.TxPdoList;
        }

        /// <summary>
        /// All six properties on the target bus are overwritten, whatever they held before, and the
        /// target's EtherCatUserDefinedBus must be non-null.
        /// </summary>
        public IEtherCatConfig Execute(IEtherCatConfig input)
        {
            var targetCyclicData = input.EtherCatUserDefinedBus;
            targetCyclicData.Fmmu = fmmu;
            targetCyclicData.Su = su;
            targetCyclicData.Sm = sm;
            targetCyclicData.RxPdoList = receiverPdo;
            targetCyclicData.TxPdoList = transceiverPdo;
            targetCyclicData.Mailbox = mailbox;
            return input;
        }
    }
}
