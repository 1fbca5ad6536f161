/*
 * Identity and eBus data of one scanned slave; Scan leaves SerialNumber 0 and ConnectedEbusSlaves
 * null unless eBus slaves hang below it.
 */
namespace BelneVel.Dtms.EtherCat.Ctk
{
    public class EtherCatSlaveInformation
    {
        public uint VendorId { get; set; }
        public uint ProductCode { get; set; }
        public uint RevisionNumber { get; set; }
        public uint SerialNumber { get; set; }
        public bool IsEBus { get; set; }
        public EtherCatSlaveInformation[] ConnectedEbusSlaves { get; set; }
    }
}
