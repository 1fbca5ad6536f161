/*
 * Holds the data for one ESI device as EcEsiCache fills it from the catalogue. InfoReference lists
 * the files that its ESI file references.
 */
namespace BelneVel.Dtms.EtherCat.Ctk
{
    class EcEsiDevice
    {
        public byte[] ImageData { get; set; }
        public string[] InfoReference { get; set; }
        public string Name { get; set; }
        public string Physics { get; set; }
        public uint ProductCode { get; set; }
        public uint RevisionNo { get; set; }
        public uint VendorId { get; set; }
        public string VendorName { get; set; }
    }
}
