// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
namespace EcCore
{
    /// <summary>
    /// EEPROM access to a slave on the bus. The online master is not here, so no request reaches a
    /// slave: each one fails.
    /// </summary>
    public class EcSlaveDiagEeprom
    {
        private EcSlaveDiagEeprom(EcSlave slave)
        {
            this.Slave = slave;
        }

        /// <summary>The slave the requests go to.</summary>
        public EcSlave Slave { get; }

        /// <summary>EEPROM access to the slave.</summary>
        public static EcSlaveDiagEeprom Create(EcSlave slave)
        {
            return new EcSlaveDiagEeprom(slave);
        }

        /// <summary>Reads words of the EEPROM; fails, no bus here.</summary>
        public bool ReadCompleteEeprom(ushort wordAddress, int wordCount, out byte[] data, int timeout)
        {
            data = null;
            return false;
        }

        /// <summary>Writes words of the EEPROM; fails, no bus here.</summary>
        public bool WriteCompleteEeprom(ushort wordAddress, byte[] data, int timeout)
        {
            return false;
        }
    }
}
