/*
 * Describes one MSU area by input and output bit offsets and sizes plus diagnosis offsets. For
 * example, a bit offset of 12 falls in byte 12 / 8 = 1, at bit 12 % 8 = 4.
 */
using System;

namespace EcMasterDotNet
{
    public class DN_EC_T_MSU_INFO
    {
        public UInt16 wMsuId;
        public UInt32 dwBitOffsIn;
        public UInt32 dwBitSizeIn;
        public UInt32 dwBitOffsOut;
        public UInt32 dwBitSizeOut;
        public UInt16 wWkcStateDiagOffsIn;
        public UInt16 wWkcStateDiagOffsOut;

        public DN_EC_T_MSU_INFO() { }
    }
}
