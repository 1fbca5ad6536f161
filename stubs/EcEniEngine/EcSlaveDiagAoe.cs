// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
namespace EcCore
{
    /// <summary>
    /// AoE (ADS over EtherCAT) access to a slave on the bus. The online master is not here, so no
    /// request reaches a slave: each one fails.
    /// </summary>
    public class EcSlaveDiagAoe
    {
        private EcSlaveDiagAoe(EcSlave slave)
        {
            this.Slave = slave;
        }

        /// <summary>The slave the requests go to.</summary>
        public EcSlave Slave { get; }

        /// <summary>AoE access to the slave.</summary>
        public static EcSlaveDiagAoe Create(EcSlave slave)
        {
            return new EcSlaveDiagAoe(slave);
        }

        /// <summary>Reads from an ADS port of the slave; fails, no bus here.</summary>
        public bool Read(ushort targetPort, uint indexGroup, uint indexOffset, uint dataLength, out byte[] data, out uint aoeErrorCode, out uint returnedDataSize)
        {
            data = null;
            aoeErrorCode = 0;
            returnedDataSize = 0;
            return false;
        }

        /// <summary>Writes to an ADS port of the slave; fails, no bus here.</summary>
        public bool Write(ushort targetPort, uint indexGroup, uint indexOffset, byte[] data, out uint aoeErrorCode, out uint returnedDataSize)
        {
            aoeErrorCode = 0;
            returnedDataSize = 0;
            return false;
        }

        /// <summary>Writes and reads back from an ADS port of the slave; fails, no bus here.</summary>
        public bool ReadWrite(ushort targetPort, uint indexGroup, uint indexOffset, uint readDataLength, ref byte[] data, out uint aoeErrorCode, out uint returnedDataSize)
        {
            aoeErrorCode = 0;
            returnedDataSize = 0;
            return false;
        }
    }
}
