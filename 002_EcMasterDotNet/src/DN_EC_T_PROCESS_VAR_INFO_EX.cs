/*
 * Repeats the six fields of DN_EC_T_PROCESS_VAR_INFO and adds index, subindex, PDO index, a
 * diagnosis offset, a sync unit and reserved values. The two classes share no base type, so
 * converting between them means copying field by field.
 */
using System;

namespace EcMasterDotNet
{
    public class DN_EC_T_PROCESS_VAR_INFO_EX
    {
        public string szName;
        public UInt16 wDataType;
        public UInt16 wFixedAddr;
        public int nBitSize;
        public int nBitOffs;
        public bool bIsInputData;
        public UInt16 wIndex;
        public UInt16 wSubIndex;
        public UInt16 wPdoIndex;
        public UInt16 wWkcStateDiagOffs;
        public UInt16 wMasterSyncUnit;
        public UInt16 wRes1;
        public UInt32 dwRes1;

        public DN_EC_T_PROCESS_VAR_INFO_EX() { }
    }
}
