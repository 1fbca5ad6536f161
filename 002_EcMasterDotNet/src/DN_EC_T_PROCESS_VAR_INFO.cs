/*
 * Describes one process variable by its name, data type, fixed address, bit size and offset, and
 * direction flag. Bit fields use int, so they accept negative values unchecked.
 */
using System;

namespace EcMasterDotNet
{
    public class DN_EC_T_PROCESS_VAR_INFO
    {
        public string szName;
        public UInt16 wDataType;
        public UInt16 wFixedAddr;
        public int nBitSize;
        public int nBitOffs;
        public bool bIsInputData;

        public DN_EC_T_PROCESS_VAR_INFO() { }
    }
}
