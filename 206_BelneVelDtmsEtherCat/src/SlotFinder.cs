/*
 * Adapts an EcDeviceDtm to ISlotFinder by passing each slot index lookup for a PDO straight to
 * that DTM.
 */
using BelneVel.Dtms.EtherCat.Ctk;

namespace BelneVel.Dtms.EtherCat
{
    internal class SlotFinder : ISlotFinder
    {
        readonly EcDeviceDtm dtm;
        public SlotFinder(EcDeviceDtm dtm)
        {
            this.dtm = dtm;
        }

        public bool TryGetSlotIndex(EcPdo pdo, out uint index)
        {
            return dtm.TryGetSlotIndex(pdo, out index);
        }
    }
}
