/*
 * Pairs a system tag with the device DTM last registered under it.
 */
namespace BelneVel.Dtms.EtherCat.Ctk {
    internal class EcCloneHandlerEntry {
        public string SystemTag { get; set; }
        public GenericEtherCatDeviceDtm Dtm { get; set; }
    }
}
