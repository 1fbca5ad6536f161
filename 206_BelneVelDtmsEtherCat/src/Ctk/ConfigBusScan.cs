using EcCore;

namespace BelneVel.Dtms.EtherCat.Ctk
{
    /// <summary>
    /// Helper container class for the parameters collected during bus scan
    /// </summary>
    class ConfigBusScan
    {
        /// <summary>
        /// Filled in during a bus scan for one device found on the bus.
        /// </summary>
        public EcDeviceDtm Dtm { get; set; }
        public EcSlave Slave { get; set; }
        public EtherCatSlaveInformation SlaveInfo { get; set; }
    }
}
